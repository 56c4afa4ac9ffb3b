/*
 * Loads every CustomChunkData asset from the Resources folder once, at injection, and serves the
 * chunks either at random or by asset name. Both arrays stay null until Initialize has run, so the
 * other methods depend on it having been called.
 */
using System;
using System.Linq;
using System.Text;
using Apocalypse.Services.LevelGen.CustomChunks;
using UnityEngine;
using Zenject;
using Apocalypse.Setup;



namespace Apocalypse.Setup.Registry {
    public class CustomChunkRegistry
    {
        private CustomChunkData[] _chunks;
        private CustomChunkData[] _randomChunks;

        [Inject]
        public void Initialize()
        {
            _chunks = Resources.LoadAll<CustomChunkData>("CustomChunks/").ToArray();
            // Only chunks flagged IncludeInGenerator can be picked at random, while GetById still
            // searches all loaded chunks.
            _randomChunks = _chunks.Where(chunk => chunk.IncludeInGenerator).ToArray();
            
            // In the editor, the loaded chunk names are logged together as one combined message.
            if (Application.isEditor)
            {
                var log = new StringBuilder();
                log.AppendLine($"CustomChunkRegistry > loading {_chunks.Length} chunks");
                foreach (var chunkData in _chunks)
                {
                    log.AppendLine("Loaded " + chunkData.name);
                }
                Debug.Log(log.ToString());
            }
        }

        /// <summary>
        /// Picks uniformly from the generator chunks, narrowed by filterPredicate when one is
        /// given, and returns null when nothing is left. Example: with 3 matches, random.Next(0, 3)
        /// yields 0, 1 or 2.
        /// </summary>
        public CustomChunkData GenerateRandomChunk(System.Random random, Func<CustomChunkData, bool> filterPredicate)
        {
            if (filterPredicate != null)
            {
                var specificChunk = _randomChunks.Where(filterPredicate).ToArray();
                return specificChunk.Length <= 0 ? null : specificChunk[random.Next(0, specificChunk.Length)];
            }
            return _randomChunks.Length <= 0 ? null : _randomChunks[random.Next(0, _randomChunks.Length)];
        }

        public CustomChunkData GetById(string chunkId)
        {
            // Matches on the asset name, and the first match wins.
            return Array.Find(_chunks, data => data.name == chunkId);
        }
    }

}
