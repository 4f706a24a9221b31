namespace GooglePlayGames.BasicApi
{
    using System;
    using GooglePlayGames.BasicApi.Events;
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.OurUtils;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;
    using UnityEngine.SocialPlatforms.Impl;
    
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
