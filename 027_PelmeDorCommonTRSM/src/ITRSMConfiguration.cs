/*
 * Declares five read-write string settings; nothing here constrains their values or format.
 */
namespace PelmeDor.Common.TRSM {
    public interface ITRSMConfiguration {
        string Configuration { get; set; }

        string Resource { get; set; }

        string ResourcePath { get; set; }
    
        string PlcType { get; set; }

        string ProcessorType { get; set; }
    }
}
