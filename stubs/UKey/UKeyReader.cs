// Stand-in for the reader of the client's USB key (UK), a device these machines lack. It always
// reports that no key is inserted, so the client starts with empty key rights: no edition, the
// watermark forced on, the trial SMS quota.
namespace UKey
{
    public static class UKeyReader
    {
        /// <summary>
        /// The rights stored on the inserted key, as JSON with the fields of the client's
        /// cs_ukeyrightinfo (ukeyversion, note1, note2, linkpersonphone, personmaxnum); null when
        /// no key is inserted, which is always the case here.
        /// </summary>
        public static string ReadRights()
        {
            return null;
        }
    }
}
