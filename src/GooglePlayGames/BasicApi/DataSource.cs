namespace GooglePlayGames.BasicApi
{
    using System;
    using UnityEngine;
    
    /// <summary>
    /// Enum for data source.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from cache, or network if not found.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read from the network only.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
