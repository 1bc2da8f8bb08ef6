/*
 * Drives a floating text popup. Each SetValue call first restarts the animator and recentres the
 * object, then writes the text with the normal colour and configured size. It then fires an
 * animator trigger chosen from the value and the side. Strings always use the power-up animation,
 * and the None side uses the centre one. DisableText deactivates the whole object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaTro
{
    public class PopUpTextAnimation : MonoBehaviour
    {
        /// <summary>
        /// Tamaño de la fuente
        /// </summary>
        public int fontSize;
        /// <summary>
        /// Valores mínimo y máximo que se pueden alcanzar en X
        /// </summary>
        [Tooltip("Valores mínimo y máximo que se pueden alcanzar en X")]
        public float x_offset;
        /// <summary>
        /// Valores mínimo y máximo que se pueden alcanzar en Y
        /// </summary>
        [Tooltip("Valores mínimo y máximo que se pueden alcanzar en Y")]
        public float y_offset;

        [SerializeField]
        private Animator anim;
        [SerializeField]
        private TextMeshPro uiText;

        /// <summary>
        /// Color de los números por defecto
        /// </summary>
        [Tooltip("Color de los números por defecto")]
        [ColorUsage(true)]
        public Color normalColor = Color.black;

        private void OnEnable()
        {
            // When no text is assigned in the inspector, the first TextMeshPro found among the
            // children is used.
            if (uiText == null)
            {
                uiText = GetComponentInChildren<TextMeshPro>();
            }
        }

        public void SetValue(int value, Animal.Position pos) {
            Reset();

            // Values above 2 pick the explosion variants; for example, 3 is big while 2 is not.
            bool big = value > 2 ? true : false;

            if (uiText == null)
            {
                uiText = GetComponentInChildren<TextMeshPro>();
            }

            uiText.text = "+" + value;
            uiText.color = normalColor;
            uiText.fontSize = fontSize;

            switch (pos)
            {
                case Animal.Position.Right:
                    if (big)
                    {
                        anim.SetTrigger("PopUpExplosionRight");
                    }
                    else {
                        anim.SetTrigger("PopUpRight");
                    }
                    break;

                case Animal.Position.Left:
                    if (big)
                    {
                        anim.SetTrigger("PopUpExplosionLeft");
                    }
                    else {
                        anim.SetTrigger("PopUpLeft");
                    }
                    break;

                // The centre animation ignores the value's size.
                case Animal.Position.None:
                    anim.SetTrigger("PopUpCenter");
                    break;

                // Any other position fires no trigger, so the popup stays in its restarted state.
                default:
                    break;
            }

        }

        public void SetValue(string value, Animal.Position pos)
        {
            Reset();

            if (uiText == null)
            {
                uiText = GetComponentInChildren<TextMeshPro>();
            }

            uiText.text = value;
            uiText.color = normalColor;
            uiText.fontSize = fontSize;

            anim.SetTrigger("PopUpPowerUp");
        }

        public void Reset()
        {
            anim.SetTrigger("Restart");
            // The white set here is replaced by normalColor in both SetValue overloads.
            uiText.color = Color.white;
            uiText.fontSize = fontSize;

            // Moves the popup back onto its parent's origin so every animation starts from the
            // same spot.
            transform.localPosition = Vector3.zero;
        }

        void DisableText() {
            gameObject.SetActive(false);
        }
    }
}
