/*
 * Forwards 'DeleteLOC' under '/Actuator/LOC' to the injected DeleteLOCActuator service with the
 * string parameter, and returns nothing to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/LOC")]
    public class DeleteLOCActuateController
    {
        [AppResource("DeleteLOCActuator")]
        public IDeleteLOCActuator LOCService;

        [AppUri("DeleteLOC")]
        public void DeleteLOC([AppParameter]string param)
        {
            LOCService.DeleteLOC(param);
        }
    }
}
