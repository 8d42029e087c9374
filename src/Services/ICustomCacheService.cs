/*
 * Contract for an async keyed cache: it stores class items under a key with optional absolute and
 * unused expiry times, and reads them back by key.
 */
using System;
using System.Threading.Tasks;

namespace Components.Prinoria.Services
{
    public interface ICustomCacheService
    {
        public Task SetItemAsync<T>(string key, T item, DateTime? absoluteExpireTime = null, TimeSpan? unusedExpireTime = null) where T : class;
        public Task<T> GetItemAsync<T>(string key);
    }
}
