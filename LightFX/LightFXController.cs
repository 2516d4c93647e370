using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using GarriVel.GalraLix.Communication;
using GarriVel.MasterIOBoard.Communication;
using LightFX.Events;
using LightFX.Exceptions;
using LightFX.Themes;

namespace LightFX
{
    /// <summary>
    /// The LightFX calls over the product's lights devices: LFX_Initialize takes the devices present
    /// now, LFX_SetLightActionColorExByID queues a colour for lights of one device, LFX_Update sends
    /// every queued colour (with the tempo set by LFX_SetTiming) to its device in one visualization.
    /// A device shows the primary colour of morph and pulse actions (it has no effects of its own).
    /// </summary>
    public class LightFXController
    {
        private readonly bool persistent;
        private readonly bool mainDeviceOnly;
        private readonly List<LightColorEvent> pending = new List<LightColorEvent>();
        private GalraLixDeviceRepository repository;
        private List<GalraLixCapableDevice> devices;
        private int tempo;

        /// <param name="persistent">LFX_Update writes the colours as the devices' stored power-on lights instead of showing them now.</param>
        /// <param name="mainDeviceOnly">Only the repository's main device is offered.</param>
        public LightFXController(bool persistent, bool mainDeviceOnly)
        {
            this.persistent = persistent;
            this.mainDeviceOnly = mainDeviceOnly;
        }

        public bool LFX_Initialize()
        {
            if (repository == null)
            {
                repository = ObjectFactory.NewGalraLixDeviceRepository();
            }
            devices = mainDeviceOnly
                ? (repository.MainDevice == null ? new List<GalraLixCapableDevice>() : new List<GalraLixCapableDevice> { repository.MainDevice })
                : repository.AllDevices.FindAll(device => device.IsPresent);
            pending.Clear();
            return devices.Count > 0;
        }

        public bool LFX_GetNumDevices(out uint numDevices)
        {
            numDevices = (uint)initialized().Count;
            return true;
        }

        public bool LFX_GetDeviceDescription(uint deviceIndex, out StringBuilder description, int size, out LFX_DeviceType deviceType)
        {
            description = new StringBuilder(size);
            deviceType = LFX_DeviceType.DEVTYPE_UNKNOWN;
            if (deviceIndex >= initialized().Count)
            {
                return false;
            }

            GalraLixCapableDevice device = devices[(int)deviceIndex];
            string text = device.Description ?? "";
            description.Append(text.Length > size ? text.Substring(0, size) : text);
            deviceType = device.DeviceType == DeviceType.CyberelX51 ? LFX_DeviceType.DEVTYPE_CYBERELDESKTOP : LFX_DeviceType.DEVTYPE_UNKNOWN;
            return true;
        }

        public bool LFX_SetTiming(int timing)
        {
            initialized();
            tempo = timing;
            return true;
        }

        public bool LFX_SetLightActionColorExByID(uint deviceIndex, uint lightID, ActionEnum action, LFX_ColorStruct primaryColor, LFX_ColorStruct secondaryColor)
        {
            if (deviceIndex >= initialized().Count || action == ActionEnum.Ignore)
            {
                return false;
            }
            pending.Add(new LightColorEvent(deviceIndex, lightID, primaryColor));
            return true;
        }

        public bool LFX_Update()
        {
            bool result = true;
            foreach (var group in initialized().Select((device, index) => new { device, index }))
            {
                var colors = pending.Where(light => light.DeviceIndex == group.index).ToList();
                if (colors.Count == 0)
                {
                    continue;
                }

                var data = new VisualizationData();
                if (tempo > 0)
                {
                    data.Commands.Add(LightCommands.SetTempo(tempo));
                }
                foreach (LightColorEvent light in colors)
                {
                    data.Commands.Add(LightCommands.SetColor(light.LightMask, scale(light.Color.red, light.Color), scale(light.Color.green, light.Color), scale(light.Color.blue, light.Color)));
                }

                try
                {
                    result &= persistent ? group.device.WriteVisualization(DataID.POWERON, data) : group.device.SetVisualization(data);
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            pending.Clear();
            return result;
        }

        public bool LFX_Release()
        {
            pending.Clear();
            devices = null;
            if (repository != null)
            {
                repository.Dispose();
                repository = null;
            }
            return true;
        }

        private List<GalraLixCapableDevice> initialized()
        {
            if (devices == null)
            {
                throw new LightFXException("LFX_Initialize must be called first.");
            }
            return devices;
        }

        private static byte scale(byte channel, LFX_ColorStruct color)
        {
            return (byte)(channel * color.brightness / 255);
        }
    }
}
