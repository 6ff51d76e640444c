/*
 * Names the kinds of log entry: economy, and people and happiness changes.
 */
namespace WindowsApplication1
{
    public enum LogType
    {
        PrivateEconomy,
        PublicEconomy,
        PopChange,
        PopHapinessChange,
        WorkerChange,
        WorkerHapinessChange
    }
}
