/*
 * Declares one business method, DeleteLOC, keyed by a single string parameter.
 */
namespace PelmeDor.P500.Service
{
	public interface IDataLinkCustomLOCBBusinessService
	{
        void DeleteLOC(string param);
	}
}
