/*
 * CheckerV02034 adapts the V2.33 checker to GSDML V2.34. Its constructor records V2.34 as the
 * supported version, and GetSchemaFileName names the v2.34 schema. The two properties report
 * findings 0x0003200A and 0x00030032 as errors. Every other member defers to the base class, so no
 * check is added or removed here.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using PnConfigLib.Gsd.Interpreter.Report;
using PnConfigLib.Gsd.Common.Gsd;

namespace PnConfigLib.Gsd.Interpreter.Checker
{
    internal class CheckerV02034 : CheckerV02033
    {
        #region <Fields>
        protected override GSDI.ReportTypes ReportType_0X0003200A
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }

        protected override GSDI.ReportTypes ReportType_0x00030032
        {
            get { return GSDI.ReportTypes.GsdrtError; }
        }
        #endregion

        #region <Functions>
        public override string GetSchemaFileName()
        {
            return "gsdml-deviceprofile-v2.34.xsd";
        }

        protected override bool RegisterChecks()
        {
            bool result = base.RegisterChecks();

            // Makes sure the Checks list exists before returning, so later additions to it need no
            // null test.
            if (Checks == null)
                Checks = new List<string>();

            return result;
        }

        protected override bool DeregisterObsoleteChecks()
        {
            bool result = base.DeregisterObsoleteChecks();

            return result;
        }

        public CheckerV02034()
        {
            SetSupportedGsdmlVersion("V2.34");
        }

        protected override void DefineElementDescriptions()
        {
            base.DefineElementDescriptions();
        }

        protected override void DefineAttributeTokenDescriptions()
        {
            base.DefineAttributeTokenDescriptions();
        }
        #endregion
    }
}
