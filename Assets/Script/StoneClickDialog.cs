/*
 * Shows the picture and a theme word with its description for the item picked in
 * DailySelectController. The controller's CurrentClickNum indexes two parallel 30-entry arrays, so
 * it must be between 0 and 29.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoneClickDialog : Dialog
{
    public Image pic;
    public Text textTheme;
    public Text textThemedes;
    /// <summary>
    /// The entry at index i pairs with theme_des at the same index, so both arrays must keep the
    /// same length and order. Words are shown upper-cased, so their case here does not affect
    /// display.
    /// </summary>
    string[] theme = { "peace",
        "cleverness",
        "strength",
        "Humor",
        "abundance",
        "caution",
        "insight",
        "ambitious",
        "perseverance",
"leadership",
"alertness",
        "stamina",
        "trust",
        "independence",
        "efficiency",
        "creativity",
        "abundance",
        "cleansing",
        "mischievous ",
        "vision",
        "self-esteem",
        "harmony",
        "Solitude",
        "illusion",
        "Orca",
        "faith",
        "rebirth",
        "healing",
        "protection",
        "survivor"

    };
    string[] theme_des = { "Move gently into new areas.",
"Situations change - the magic is about to happen. ",
"Inner potentials are awakening.",
"Trust all is happening according to plan.",
"Trust what you are becoming.",
"Don't be afraid to forget about your problems. ",
"Strive for your dreams and heightened senses.",
"Move toward your dreams.",
"Trust in yourself to find your path.",
"Take charge and be decisive.",
"Answers will be known within the lunar cycle.",
"Do not give up.",
"Prepare for the future, but don't get lost in the preparations.",
"New journeys are ahead.",
"Use creativity and skills in a new way.",
"Create something new.",
"Abundance awaits if you act with respect and honor.",
"New start.",
"Things are changing around you.",
"Be patient and observe.",
"Unique and sacred energy is being awakened.",
"Use the creative power of communication to achieve success.",
"Karma & Spiritual justice are at play.",
"Spiritual path is ahead.",
"Spiritual path is ahead.",
"Take advantage of small chances.",
"Face fears and don't resist change.",
"Thunderbird is the caller of rain.",
"Slow down and pace yourself.",
"Loving freedom and challenge." };

	/// <summary>
	/// Reads the controller once when the dialog starts, so DailySelectController.instance must
	/// already hold the clicked index and sprite. An index outside 0–29 throws
	/// IndexOutOfRangeException. For example, index 0 shows "PEACE" with "Move gently into new
	/// areas."
	/// </summary>
	void Start () {
        int stone = DailySelectController.instance.CurrentClickNum;
        pic.overrideSprite = DailySelectController.instance.CurrentClickSprite;
        textTheme.text = (theme[stone].ToUpper()).ToString();
        textThemedes.text = (theme_des[stone]).ToString();
    }
 
}
