namespace Apocalypse.Metrics
{
    /// <summary>
    /// A parameter of a report: one named value or a list of them (see ReportOptions).
    /// </summary>
    public interface IReportParameter
    {
    }
}
