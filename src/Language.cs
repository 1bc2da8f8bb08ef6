/*
 * Holds one language's text table, deserialized from XML in which each Text element carries Id and
 * Value attributes.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("Language")]
public class Language
{
    public class Text
    {
        [XmlAttribute("Id")]
        public string id;
        [XmlAttribute("Value")]
        public string value;
    }

    [XmlArray("Texts")]
    [XmlArrayItem("Text")]
    public Text[] texts;

    public string GetTextById(string id)
    {
        // Ids match case-insensitively. In the value, "$b€" becomes "<b>" and "@" becomes a line
        // break.
        Text foundText = System.Array.Find(texts, text => string.Equals(text.id, id, System.StringComparison.OrdinalIgnoreCase));
        if (foundText != null)
        {
            return foundText.value.Replace("$", "<").Replace("€", ">").Replace("@", "\n"); ;
        }
        Debug.LogError("No se ha encontrado la palabra con ID: " + id);
        return "Null";
    }
}
