/*
 * Sends lighting previews to a LightFX device. The constructor initializes the controller, and
 * Dispose releases it and clears the field, after which Show returns at once. Show finds the
 * target device by its description, sets the timing, writes each light's action and colors, and
 * then calls update once. It remembers the tempo and list of the last successful call and skips a
 * call that repeats both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarriVel.GalraLix.Tools;
using LightFX;

namespace GarriVel.GalraLix.Editor.Classes.Controllers
{
    public class RealTimePreviewManagerClass : RealTimePreviewManager, IDisposable
    {
        private LightFXController lightFX;
        int lastTempo;
        List<PreviewData> lastLEDs;

        public RealTimePreviewManagerClass()
        {
            lightFX = new LightFXController(false, false);
            lightFX.LFX_Initialize();
        }

        public void Dispose()
        {

            if (lightFX == null) return;

            lightFX.LFX_Release();
            lightFX = null;
        }

        public void Show(string device, List<PreviewData> list, int tempo)
        {
            if (lightFX == null || list == null) return;

            // This skips the device write when nothing changed. On the first call lastLEDs is
            // null, so areEqual returns false and the preview is always sent.
            if (tempo == lastTempo && areEqual(list, lastLEDs)) return;

            int deviceIndex = getDeviceIndex(device);
            // If no device description matches, the call returns before the timing is set, so
            // lastTempo and lastLEDs keep their previous values.
            if (deviceIndex == -1) return;

            lightFX.LFX_SetTiming(tempo);

            
            list.ForEach((data) => {
                setLightInfo(deviceIndex, data);
            });
            
            // Runs once after every light has been set, not once per light.
            lightFX.LFX_Update();
            lastTempo = tempo;
            lastLEDs = list;
        }

        /// <summary>
        /// Compares the two lists position by position with the != operator. For example, two lists
        /// of 3 items that differ only at index 1 give false, and so does a null list2 or a
        /// different count.
        /// </summary>
        private bool areEqual(IEnumerable<PreviewData> list1, IList<PreviewData> list2)
        {
            if (list2 == null || list1.Count() != list2.Count) return false;

            return !list1.Where((data, index) => data != list2[index]).Any();
        }

        private void setLightInfo(int deviceIndex, PreviewData data)
        {
            // Ignore entries leave that light's current setting untouched.
            if (data.ActionType == ActionEnum.Ignore) return;

            LFX_ColorStruct primaryColor = new LFX_ColorStruct(data.PrimaryColor.A, data.PrimaryColor.R, data.PrimaryColor.G, data.PrimaryColor.B);
            // The secondary color is passed through only for Pulse; for other actions its RGB is
            // zeroed and its alpha kept, so (255,10,20,30) becomes (255,0,0,0).
            LFX_ColorStruct secondaryColor = data.ActionType == ActionEnum.Pulse ? new LFX_ColorStruct(data.SecondaryColor.A, data.SecondaryColor.R, data.SecondaryColor.G, data.SecondaryColor.B) :
                                                                                         new LFX_ColorStruct(data.SecondaryColor.A, 0, 0, 0);

            lightFX.LFX_SetLightActionColorExByID((uint) deviceIndex,
                                                    data.LightID,
                                                    data.ActionType,
                                                    primaryColor,
                                                    secondaryColor);
        }

        private int getDeviceIndex(string device)
        {
            uint numDevices;

            lightFX.LFX_GetNumDevices(out numDevices);


            for (uint i = 0; i < numDevices; i++)
            {
                StringBuilder deviceDescription;
                LFX_DeviceType deviceType;

                // Descriptions are read with a 255-character limit and must equal the requested
                // name exactly.
                lightFX.LFX_GetDeviceDescription(i, out deviceDescription, 255, out deviceType);

                if (deviceDescription.ToString() == device)
                    return (int)i;
            }

            return -1;
        }
    }
}
