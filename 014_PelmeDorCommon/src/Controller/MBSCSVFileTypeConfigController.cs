/*
 * Serves the CSV file type list under "/Config/MBS/CSV", forwarding a string parameter to
 * FileTypeService and returning its JArray.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSCSVFileTypeConfigController
    /// </summary>
    [AppController("/Config/MBS/CSV")]
    public class MBSCSVFileTypeConfigController
    {
        /// <summary>
        /// FileTypeService
        /// </summary>
        [AppResource("MBSCSVFileTypeConfigService")]
        public IMBSCSVFileTypeConfigService FileTypeService;

        /// <summary>
        /// GetFileTypeList
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JArray</returns>
        [AppUri("GetFileTypeList")]
        public JArray GetFileTypeList([AppParameter] string param)
        {
            // The parameter passes through unchecked. What it selects, and what an empty value
            // yields, is decided by the service.
            return FileTypeService.GetFileTypeList(param);
        }
    }
}
