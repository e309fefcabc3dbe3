/*
 * Four single-method deletion interfaces, each taking one string: two declare DeleteResource, two
 * declare DeleteResourceList, and all return nothing.
 */
namespace PelmeDor.Common.TRSM.Service
{
    public interface IBinaryResourceABService
    {
        void DeleteResource(string param);
    }

    public interface IBinaryResourceBBService
    {
        void DeleteResource(string param);
    }

    public interface IBinaryResourceCBService
    {
        void DeleteResourceList(string param);
    }

    public interface IBinaryResourceCBBusinessService
    {
        void DeleteResourceList(string param);
    }
}
