using GarriVel.MasterIOBoard.Communication.Cooling;

namespace GarriVel.ThermalControls.Controller
{
    public static partial class AppData
    {
        private static readonly string _appDataFolderPath;
        private static readonly string _gadgetSettingsFilePath;
        private static readonly string _pluginSettingsFilePath;

        public static string AppDataFolderPath
        {
            get { return _appDataFolderPath; }
        }

        /// <summary>
        /// The last failure of the board, as BoardSwitchingEngine recorded it.
        /// </summary>
        public static CommunicationErrors LastErrorMasterBoardStatus { get; set; }
    }
}
