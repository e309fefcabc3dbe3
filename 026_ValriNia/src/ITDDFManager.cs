/*
 * Holds a settable JToken Filter and answers IsFilter for a given JToken.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDDFManager
    {
        JToken Filter
        {
            get;
            set;
        }

        Boolean IsFilter(JToken param);
    }
}
