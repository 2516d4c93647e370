/*
 * Declares a contract for managing thermal profiles: it lists them in an observable collection for
 * binding, marks one as active, and reads fan data by id or the ids of writable fans. It sets no
 * order for Init, Refresh and Release.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.ModelResources;

namespace GarriVel.ThermalControls.Controller {
    public interface ProfileManager {
        void Refresh();
        void RefreshProfiles();
        void Release();
        void ThermalExecute();
        Profile ActiveProfile { get; }
        bool NeedToRefreshThermal { get; }
        List<FanID> GetFansWritable();
        FanData GetFan(string id);
       
        ObservableCollection<Profile> GetProfiles();

        void MakeProfileAsActive(Profile profile);

        void Init();
        

    }



}
