/*
 * Pairs a deferred byte-array producer with a flag saying whether the bytes it yields are the
 * complete data.
 */
using System;

namespace Brarovo.Solrivik.Comun.Services
{
    public class DataLoader
    {
        public Func<byte[]> Data { get; }
        public bool IsFullData { get; }

        public DataLoader(Func<byte[]> data, bool isFullData)
        {
            Data = data;
            IsFullData = isFullData;
        }
    }
}
