/*
 * Groups the four view setting objects. None is created here, so each property is null until
 * assigned.
 */
namespace AncestryExporter.Configration
{
    public class FTViewSetting
    {
        public FTDetailViewSetting DetailViewSetting { get; set; }

        public FTPagodaViewSetting PagodaViewSetting { get; set; }

        public FTHanglingLineViewSetting HanglingLineViewSetting { get; set; }

        public DirectoryViewSetting DirectoryViewSetting { get; set; }
    }
}
