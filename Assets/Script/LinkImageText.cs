using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Text with links written &lt;a href=name&gt;label&lt;/a&gt;; a click on it raises onHrefClick
/// with the name of its first link.
/// </summary>
public class LinkImageText : Text, IPointerClickHandler
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string>
    {
    }

    public HrefClickEvent onHrefClick = new HrefClickEvent();

    private static readonly Regex HrefRegex = new Regex(@"<a href=([^>\n\s]+)>(.*?)</a>", RegexOptions.Singleline);

    public void OnPointerClick(PointerEventData eventData)
    {
        Match match = HrefRegex.Match(text);
        if (match.Success)
        {
            onHrefClick.Invoke(match.Groups[1].Value);
        }
    }
}
