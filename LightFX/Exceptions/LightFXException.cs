using System;

namespace LightFX.Exceptions
{
    /// <summary>
    /// A LightFX call made out of order (before LFX_Initialize or after LFX_Release).
    /// </summary>
    public class LightFXException : Exception
    {
        public LightFXException(string message)
            : base(message)
        {
        }
    }
}
