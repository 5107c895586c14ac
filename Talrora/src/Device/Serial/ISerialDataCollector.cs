/*
 * Buffers serial text until DataReady; GetData also reports lost lines.
 */
namespace Talrora.Device.Serial
{
    public interface ISerialDataCollector
    {
        bool LineData { get; set; }
        bool DataReady { get; }
        void AddData(string data);
        string GetData(out int lostLines);
    }
}
