/*
 * Shows log lines as coloured text entries inside an on-screen scroll list, so messages can be
 * read on a device. The first enabled instance with its references assigned stores the content
 * parent and entry prefab in static fields and sets canCreate. Until then, the static Log methods
 * do nothing. Each entry is a new prefab instance numbered by its place in the list, and the
 * Diagnostics variants add the name of a method from the call stack.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class MobileDebug : MonoBehaviour
{
    [SerializeField]
    private Transform debugContent;
    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject textPrefab;

    /// <summary>
    /// Shared by all instances and set only in Awake, which lets the static methods work from
    /// anywhere.
    /// </summary>
    private static GameObject m_prefabText;
    private static Transform m_debugContent = null;
    private static bool canCreate = false;
    private bool isActive = true;

    private void Awake()
    {
        if (gameObject.activeSelf && debugContent != null && textPrefab != null)
        {
            m_debugContent = debugContent;
            m_prefabText = textPrefab;
            canCreate = true;
        }

        // Without a usable setup the scroll view is hidden and EnableOrDisable refuses to toggle
        // it.
        if (!canCreate && scrollView != null)
        {
            scrollView.SetActive(false);
            isActive = false;
        }
    }

    public void EnableOrDisable()
    {
        if (!canCreate)
            return;

        isActive = !isActive;
        scrollView.SetActive(isActive);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop walks
    /// the indices.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < debugContent.childCount; i++)
        {
            Destroy(m_debugContent.GetChild(i).gameObject);
        }
    }

    public static void ClearConsole()
    {
        if (!canCreate)
            return;

        for (int i = 0; i < m_debugContent.childCount; i++)
        {
            Destroy(m_debugContent.GetChild(i).gameObject);
        }
    }

    public static void Log(System.Object message)
    {
        if (!canCreate)
            return;

        Text text = CreateText();
        text.color = Color.white;
        // childCount is read after the new entry is parented, so the first entry is numbered 1.
        text.text = m_debugContent.childCount + ". " + message.ToString();
    }

    public static void LogDiagnostics(System.Object message, int frame = 1)
    {
        if (!canCreate)
            return;

        Text text = CreateText();
        text.color = Color.white;
        // Frame 0 is this method and the default 1 is its caller; a larger frame names a method
        // further up the stack.
        StackFrame method = new StackFrame(frame);
        text.text = m_debugContent.childCount + ". (" + method.GetMethod().Name + ") " + message.ToString();
    }

    public static void LogError(System.Object message)
    {
        if (!canCreate)
            return;

        Text text = CreateText();
        text.color = Color.red;
        text.text = m_debugContent.childCount + ". " + message.ToString();
    }

    public static void LogErrorDiagnostics(System.Object message, int frame = 1)
    {
        if (!canCreate)
            return;

        Text text = CreateText();
        text.color = Color.red;
        StackFrame method = new StackFrame(frame);
        text.text = m_debugContent.childCount + ". (" + method.GetMethod().Name + ") " + message.ToString();
    }

    public static void LogWarning(System.Object message)
    {
        if (!canCreate)
            return;

        Text text = CreateText();
        text.color = Color.yellow;
        text.text = m_debugContent.childCount + ". " + message.ToString();
    }

    public static void LogWarningDiagnostics(System.Object message, int frame = 1)
    {
        if (!canCreate)
            return;

        Text text = CreateText();
        text.color = Color.yellow;
        StackFrame method = new StackFrame(frame);
        text.text = m_debugContent.childCount + ". (" + method.GetMethod().Name + ") " + message.ToString();
    }

    private static Text CreateText()
    {
        GameObject text = Instantiate(m_prefabText, m_debugContent, false);
        return text.GetComponent<Text>();
    }
}
