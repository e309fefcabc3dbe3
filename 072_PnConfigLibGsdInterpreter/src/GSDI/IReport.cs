/*
 * Exposes the severity category of a report as a ReportTypes value.
 */
namespace GSDI
{
	public interface IReport
	{
		ReportTypes Type { get; }
	}
}
