namespace FamilyTree
{
    /// <summary>
    /// The rights read from the user's USB key, handed to MainWindow's three-argument constructor.
    /// ukeyversion is the edition number (the gates parse it: below 4 lacks the project functions,
    /// 1 is the trial), note1 the edition's name (e.g. "试用版"), note2 the SMS quota,
    /// linkpersonphone the phone the key is registered to, personmaxnum the paid person count.
    /// UkeyInfo is a different record (the key's sale and service data).
    /// </summary>
    public class cs_ukeyrightinfo
    {
        public string ukeyversion { get; set; }
        public string note1 { get; set; }
        public string note2 { get; set; }
        public string linkpersonphone { get; set; }
        public string personmaxnum { get; set; }
    }
}
