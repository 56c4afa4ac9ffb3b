// Stand-in for the M2Mqtt client library's error codes and trace types.
namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    public enum MqttClientErrorCode
    {
        WrongNumberOfTopicsAndQoS = 2,
        QosNotAllowed = 3,
        TopicsEmpty = 4,
        TopicWildcard = 6,
    }
}

namespace uPLibrary.Networking.M2Mqtt.Utility
{
    [System.Flags]
    public enum TraceLevel
    {
        Error = 0x01,
        Warning = 0x02,
        Information = 0x04,
        Verbose = 0x0F,
        Frame = 0x10,
        Queuing = 0x20,
    }

    public delegate void WriteTrace(string format, params object[] args);
}
