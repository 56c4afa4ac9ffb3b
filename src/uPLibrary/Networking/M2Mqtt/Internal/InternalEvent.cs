/*
 * Abstract base class; its protected constructor means only subclasses create instances.
 */
namespace uPLibrary.Networking.M2Mqtt.Internal
{
    public abstract class InternalEvent
	{		
		protected InternalEvent()
		{
		}
	}
}
