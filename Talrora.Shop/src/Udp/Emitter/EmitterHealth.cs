/*
 * An immutable report of the emitter's health, with a message and an exception.
 */
namespace Talrora.Shop.Udp.Emitter;

public class EmitterHealth
{
    public EmitterHealth(bool healthy, string message, Exception exception)
    {
        Healthy = healthy;
        Message = message;
        Exception = exception;
    }

    public bool Healthy { get; }
    public string Message { get; }
    public Exception Exception { get; }
}
