/*
 * Exposes add, delete and get buffer calls under /GSD/Cacher, and each one passes its parameter
 * unchanged to the GSDCacheService resource; add takes a JToken, while delete and get take a
 * string key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/GSD/Cacher")]
    public class GSDCacheController
    {
        /// <summary>
        /// Nothing in this class assigns this field, so a call made while it is still null throws a
        /// NullReferenceException.
        /// </summary>
        [AppResource("GSDCacheService")]
        public Service.IGSDCacheService CacheService;

        [AppUri("AddBuffer")]
        public void AddBuffer([AppParameter] JToken param)
        {
            CacheService.AddBuffer(param);
        }

        [AppUri("DeleteBuffer")]
        public void DeleteBuffer([AppParameter] String param)
        {
            CacheService.DeleteBuffer(param);
        }

        [AppUri("GetBuffer")]
        public JToken GetBuffer([AppParameter] String param)
        {
            return CacheService.GetBuffer(param);
        }
    }
}
