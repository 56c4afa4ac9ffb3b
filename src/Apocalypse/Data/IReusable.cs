/*
 * Declares an object that is initialised from a state, hands a state back when freed, and can be
 * disposed.
 */
namespace Apocalypse.Data
{
	public interface IReusable<T>
	{
		void Init(T state);
		
		T Free();

		void Dispose();
	}
}
