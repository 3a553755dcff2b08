namespace Veltator.Prisanix.ClientV2.Events
{
    /// <summary>
    /// The keys the shared code reacts to, numbered as Windows numbers its virtual keys, so a
    /// Windows key converts by a plain cast. The digit and letter keys equal the characters '0'
    /// to '9' and 'A' to 'Z'.
    /// </summary>
    public enum VirtualKey
    {
        Back = 8,
        Tab = 9,
        Enter = 13,
        Control = 17,
        Escape = 27,
        End = 35,
        Home = 36,
        Up = 38,
        Down = 40,
        Delete = 46,
        Digit0 = 48,
        Digit1 = 49,
        Digit2 = 50,
        Digit3 = 51,
        Digit4 = 52,
        Digit5 = 53,
        Digit6 = 54,
        Digit7 = 55,
        Digit8 = 56,
        Digit9 = 57,
        M = 77,
        Z = 90,
        NumberPad0 = 96,
        NumberPad1 = 97,
        NumberPad2 = 98,
        NumberPad3 = 99,
        NumberPad4 = 100,
        NumberPad5 = 101,
        NumberPad6 = 102,
        NumberPad7 = 103,
        NumberPad8 = 104,
        NumberPad9 = 105,
        Multiply = 106,
        Divide = 111,
        F1 = 112,
        F2 = 113,
        F3 = 114,
        F10 = 121,
        F12 = 123
    }
}
