namespace Apocalypse.NetClient.Network
{
    /// <summary>
    /// A topic on the message broker with the delivery guarantee used on it.
    /// </summary>
    public class CommChannel
    {
        public string Name { get; private set; }

        public QosLevel Qos { get; private set; }

        public CommChannel(string name, QosLevel qos)
        {
            Name = name;
            Qos = qos;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
