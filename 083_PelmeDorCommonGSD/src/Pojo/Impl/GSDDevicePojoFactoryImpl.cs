/*
 * Builds a GSDDevicePojo tree by passing each element of the array, in order, to AddData. A null
 * or empty array yields null rather than an empty tree.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Pojo.Impl
{
    public class GSDDevicePojoFactoryImpl : IGSDDevicePojoFactory
    {
        public GSDDevicePojo Generate(JArray param)
        {
            GSDDevicePojo result = null;

            if(param != null && param.Count > 0)
            {
                result = new GSDDevicePojo();

                foreach(var item in param)
                {
                    result.AddData(item);
                }
            }

            return result;
        }
    }
}
