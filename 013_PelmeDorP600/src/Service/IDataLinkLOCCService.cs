/*
 * Contract with one void method that takes a single string argument.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCCService
    {
        void DeleteLOCByParentId(string param);
    }
}
