/*
 * Converts raw bytes to a JSON array of numbers and back, so binary file content can travel inside
 * JToken messages. Both methods return null, never an empty result, when the input is null or
 * empty.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelmeDor.Common.TRSM {
    public static class BinaryResourceHelper {

        public static JArray GetJArray(byte[] param) {
            if (null == param) {
                return null;
            }
            if (param.Length < 1) {
                return null;
            }
            // Json.NET writes a byte[] as a single base64 string, so the bytes are first copied
            // into a List<byte> to get one number per byte: {1, 2, 255} becomes [1,2,255].
            List<byte> dataList = new List<byte>(param);
            if (dataList.Count < 1) {
                return null;
            }
            JArray resultJArray = JArray.FromObject(dataList);
            if (null != resultJArray && resultJArray.Count > 0) {
                return resultJArray;
            } else {
                return null;
            }
        }

        public static byte[] GetBytes(JArray param) {
            if (null == param) {
                return null;
            }
            if (param.Count < 1) {
                return null;
            }
            // Each element must convert to a byte, so [1,2,255] comes back as {1, 2, 255}.
            List<byte> dataList = param.ToObject<List<byte>>();
            if (null == dataList) {
                return null;
            }
            if (dataList.Count < 1) {
                return null;
            }
            byte[] resultBytes = dataList.ToArray();
            if (null != resultBytes && resultBytes.Length > 0) {
                return resultBytes;
            } else {
                return null;
            }
        }

    }
}
