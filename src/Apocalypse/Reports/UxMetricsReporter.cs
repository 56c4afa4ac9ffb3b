/*
 * Declares an empty public class that has no members or behavior.
 */
namespace Apocalypse.Reports
{
	
	public class UxMetricsReporter
	{
	}
	
}
