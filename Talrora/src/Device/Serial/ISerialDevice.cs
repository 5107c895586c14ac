using System;

namespace Talrora.Device.Serial
{
    public interface ISerialDevice : IDisposable
    {
        /// <summary>
        /// Opens or closes the port.
        /// </summary>
        bool Active { get; set; }

        void ApplyParameters(Rs232Parameters parameters, bool lineData);

        IObservable<string> Connect();
    }
}
