/*
 * Maps key names to integer codes, and each name carries a Description attribute with its display
 * text. Many names are aliases that share one code. An enum value holds only the code, so reading
 * a name or Description back from a value returns one of the names that share it. The aliases keep
 * one description per code, so that choice matters only for code 7.
 */
using System.ComponentModel;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Enumeration containing special keys.
    /// </summary>
    public enum SpecialKey
    {
        /// <summary>
        /// A reader of this attribute gets the Description text, not the member name; ContextMenu
        /// below, for example, reads as Apps.
        /// </summary>
        [Description("Add")]
        Add = 85,
        [Description("Alt")]
        Alt = 120,
        /// <summary>
        /// LAlt equals Alt at 120 and has the same description, so Enum.Parse of either name gives
        /// one value that compares equal to both.
        /// </summary>
        [Description("Alt")]
        LAlt = 120,
        [Description("RAlt")]
        RAlt = 121,
        [Description("Back")]
        Back = 2,
        /// <summary>
        /// Break and Pause both hold 7 but have different descriptions, so turning the value 7 back
        /// into a name or description may yield Pause instead of Break.
        /// </summary>
        [Description("Break")]
        Break = 7,
        [Description("Caps")]
        Caps = 8,
        [Description("Comma")]
        Comma = 142,
        [Description("Ctrl")]
        Ctrl = 118,
        [Description("Ctrl")]
        LCtrl = 118,
        [Description("RCtrl")]
        RCtrl = 119,
        [Description("Decimal")]
        Decimal = 88,
        [Description("Del")]
        Del = 32,
        [Description("Div")]
        Div = 89,
        [Description("Down")]
        Down = 26,
        [Description("End")]
        End = 21,
        [Description("Enter")]
        Enter = 6,
        /// <summary>
        /// NumEnter is the same value as Enter, so once parsed the two names cannot be told apart.
        /// </summary>
        [Description("Enter")]
        NumEnter = 6,
        [Description("Esc")]
        Esc = 13,
        /// <summary>
        /// F1 to F12 run without gaps from 90 to 101, so key Fn has the code 89 plus n.
        /// </summary>
        [Description("F1")]
        F1 = 90,
        [Description("F2")]
        F2 = 91,
        [Description("F3")]
        F3 = 92,
        [Description("F4")]
        F4 = 93,
        [Description("F5")]
        F5 = 94,
        [Description("F6")]
        F6 = 95,
        [Description("F7")]
        F7 = 96,
        [Description("F8")]
        F8 = 97,
        [Description("F9")]
        F9 = 98,
        [Description("F10")]
        F10 = 99,
        [Description("F11")]
        F11 = 100,
        [Description("F12")]
        F12 = 101,
        [Description("Home")]
        Home = 22,
        [Description("Ins")]
        Ins = 31,
        [Description("Left")]
        Left = 23,
        [Description("Minus")]
        Minus = 143,
        [Description("Mul")]
        Mul = 84,
        [Description("Num")]
        Num = 114,
        /// <summary>
        /// Num0 to Num9 run from 74 to 83, so the keypad digit d has the code 74 plus d.
        /// </summary>
        [Description("Num0")]
        Num0 = 74,
        [Description("Num1")]
        Num1 = 75,
        [Description("Num2")]
        Num2 = 76,
        [Description("Num3")]
        Num3 = 77,
        [Description("Num4")]
        Num4 = 78,
        [Description("Num5")]
        Num5 = 79,
        [Description("Num6")]
        Num6 = 80,
        [Description("Num7")]
        Num7 = 81,
        [Description("Num8")]
        Num8 = 82,
        [Description("Num9")]
        Num9 = 83,
        [Description("Oem1")]
        Oem1 = 140,
        [Description("Oem2")]
        Oem2 = 145,
        [Description("Oem3")]
        Oem3 = 146,
        [Description("Oem4")]
        Oem4 = 149,
        [Description("Oem5")]
        Oem5 = 150,
        [Description("Oem6")]
        Oem6 = 151,
        [Description("Oem7")]
        Oem7 = 152,
        [Description("Oem8")]
        Oem8 = 153,
        [Description("Pause")]
        Pause = 7,
        [Description("PgUp")]
        PgUp = 19,
        [Description("PgDn")]
        PgDn = 20,
        [Description("Right")]
        Right = 25,
        [Description("Scroll")]
        Scroll = 115,
        [Description("Shift")]
        Shift = 116,
        [Description("Shift")]
        LShift = 116,
        [Description("RShift")]
        RShift = 117,
        [Description("Sleep")]
        Sleep = 73,
        [Description("Sub")]
        Sub = 87,
        [Description("Tab")]
        Tab = 3,
        [Description("Up")]
        Up = 24,
        [Description("LWin")]
        LWin = 70,
        [Description("RWin")]
        RWin = 71,
        /// <summary>
        /// The member name and the description differ here: ContextMenu carries the text Apps, so
        /// code that matches on descriptions must use Apps.
        /// </summary>
        [Description("Apps")]
        ContextMenu = 72,
        [Description("Fn")]
        Fn = 160,
        [Description("LCommand")]
        LeftCommand = 161,
        [Description("RCommand")]
        RightCommand = 162,
        /// <summary>
        /// The long names below are aliases of the keys above, with the same codes and
        /// descriptions; the upper-case ones are the names the computer-use server sends.
        /// </summary>
        [Description("Alt")]
        LeftAlt = 120,
        /// <summary>
        /// Each alias repeats the description of the key it shares a code with, and a new alias
        /// must do the same to keep one description per code.
        /// </summary>
        [Description("RAlt")]
        RightAlt = 121,
        [Description("Ctrl")]
        LeftControl = 118,
        [Description("RCtrl")]
        RightControl = 119,
        [Description("Shift")]
        LeftShift = 116,
        [Description("RShift")]
        RightShift = 117,
        [Description("Ins")]
        Insert = 31,
        [Description("Del")]
        Delete = 32,
        /// <summary>
        /// Win and LeftWin both take LWin's code 70, so a plain Win means the left one.
        /// </summary>
        [Description("LWin")]
        Win = 70,
        [Description("LWin")]
        LeftWin = 70,
        [Description("RWin")]
        RightWin = 71,
        /// <summary>
        /// The upper-case names are separate identifiers, so a case-sensitive Enum.Parse accepts
        /// ENTER only because this member exists.
        /// </summary>
        [Description("Enter")]
        ENTER = 6,
        [Description("Shift")]
        SHIFT = 116,
        [Description("RShift")]
        RIGHT_SHIFT = 117,
        [Description("Alt")]
        ALT = 120,
        [Description("RAlt")]
        RIGHT_ALT = 121,
        [Description("Ctrl")]
        CTRL = 118,
        [Description("RCtrl")]
        RIGHT_CTRL = 119,
        [Description("Up")]
        UP = 24,
        /// <summary>
        /// DOWN and UP end the list as aliases of Down (26) and Up (24).
        /// </summary>
        [Description("Down")]
        DOWN = 26
    }
}
