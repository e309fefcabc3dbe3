/*
 * Serves CheckRepeat under /Business/LOC/Custom, a path shared with three other LOC business
 * controllers, returning the boolean the CustomLOCCheckBusinessService gives for the string
 * parameter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/LOC/Custom")]
    public class CustomLOCCheckBusinessController
    {
        [AppResource("CustomLOCCheckBusinessService")]
        public ICustomLOCCheckBusinessService LOCService;

        [AppUri("CheckRepeat")]
        public bool CheckRepeat([AppParameter] string param)
        {
            return this.LOCService.CheckRepeat(param);
        }
    }
}
