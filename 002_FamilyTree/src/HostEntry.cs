/*
 * Property bag with no behavior that holds one int flag and strings for app version, device
 * identity, SIM, SDK, memory and storage sizes, host name and addresses, working directory,
 * framework and OS versions, drives, user name and bitness, plus eight spare note fields.
 */
namespace FamilyTree
{
    public class HostEntry
    {
        /// <summary>
        /// _sign is the only non-string member, so it defaults to 0 where every other property
        /// defaults to null.
        /// </summary>
        public int _sign { get; set; }
        public string _appversioncode { get; set; }
        public string _appversionname { get; set; }
        public string _manufacturer { get; set; }
        public string _brand { get; set; }
        public string _model { get; set; }
        public string _phone { get; set; }
        public string _imei { get; set; }
        public string _imsi { get; set; }
        public string _simoperatorname { get; set; }
        public string _sdkint { get; set; }
        public string _sdkrelease { get; set; }
        /// <summary>
        /// Sizes and the 64-bit flag are strings, so their units and formatting are whatever the
        /// filling code writes.
        /// </summary>
        public string _totolmemory { get; set; }
        public string _availmemory { get; set; }
        public string _totalspace { get; set; }
        public string _availspace { get; set; }
        public string _sdtotalspace { get; set; }
        public string _sdavailspace { get; set; }
        public string _hostname { get; set; }
        public string _hostip { get; set; }
        public string _macip { get; set; }
        public string _currentdirectory { get; set; }
        public string _frameworkversion { get; set; }
        public string _osversion { get; set; }
        public string _logicaldrives { get; set; }

        public string _username { get; set; }
        public string _is64bitoperatingsystem { get; set; }

        public string _note1 { get; set; }
        public string _note2 { get; set; }
        public string _note3 { get; set; }
        public string _note4 { get; set; }
        public string _note5 { get; set; }
        public string _note6 { get; set; }
        public string _note7 { get; set; }
        public string _note8 { get; set; }

    }
}
