/*
 * Builds the level data for an active area around one custom chunk whose id is the generator
 * context's seed string. Each GeneratePagesForArea call looks the chunk up again and stores it in
 * _chunkData, which GenerateCustomChunk then reads, so that helper only works after the lookup.
 * When the chunk overlaps the area, it becomes a page copied from the chunk's stored page data.
 * The random page generator then fills the area through CreatePageAction with pages covered only
 * by grass, and the chunk's powerups are added last.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Setup.Registry;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelGen.CustomChunks
{
    public class SinglePageGenerator : IPageGenerator
    {
        private CustomChunkData _chunkData;
        private readonly GrassGenerator _grassGenerator;
        
        private readonly RandomPageGenerator _randomPageGenerator;
        private readonly CustomChunkRegistry _chunks;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly StructureRepository _structureRepository;
        
        [Inject]
        public SinglePageGenerator(
            GrassGenerator grassGenerator,
            RandomPageGenerator randomPageGenerator,
            CustomChunkRegistry chunks,
            LevelGeneratorContext levelGeneratorContext,
            StructureRepository structureRepository)
        {
            _randomPageGenerator = randomPageGenerator;
            _chunks = chunks;
            _levelGeneratorContext = levelGeneratorContext;
            _structureRepository = structureRepository;
            _grassGenerator = grassGenerator;
        }

        public LevelData GeneratePagesForArea(WorldRect activeArea)
        {
            Debug.Log("SinglePageGenerator > loading custom chunk");
            
            LevelData levelData = new LevelData();

            // The seed string doubles as the custom chunk id.
            string customChunkId = _levelGeneratorContext.Seed;
            _chunkData = _chunks.GetById(customChunkId);

            if (_chunkData == null)
            {
                Debug.LogWarningFormat("SinglePageGenerator > chunk with id '{0}' not found", customChunkId);
            }

            // A missing chunk is only logged: the area is still filled with grass pages, and no
            // powerups are added.
            if (_chunkData != null && activeArea.OverlapsRect(_chunkData.WorldRect))
            {
                GenerateCustomChunk(levelData);
            }
            
            _randomPageGenerator.GeneratePagesForArea(levelData, activeArea, CreatePageAction);
            // Powerups are added whenever the chunk exists, even when it does not overlap the
            // active area.
            if (_chunkData != null)
            {
                levelData.AddPowerups(_chunkData.Powerups);
            }
            return levelData;
            
        }
        
        private void CreatePageAction(WorldRect worldRect, WorldRect activeArea, LevelData levelData)
        {
            PageData pageData = levelData.CreatePage(worldRect);
            // The grass generator gets null as its next-generator callback, so these pages get
            // grass only.
            _grassGenerator.GenerateRegion(levelData, pageData, worldRect, null);
        }
        
        private void GenerateCustomChunk(LevelData levelData)
        {
            WorldRect chunkWorldRect = _chunkData.WorldRect;

            // Skips the chunk when levelData already holds a page for its rect, so the chunk page
            // is never added twice.
            if (levelData.GetPageForRect(chunkWorldRect) != null)
            {
                return;
            }
            
            PageData page = new PageData(chunkWorldRect);
            PageData sourcePageData = _chunkData.GetPageData(_structureRepository);
            
            // Source cells are copied into the new page with a zero offset.
            page.CopyPageData(sourcePageData, WorldPosition.Zero);
            levelData.Pages.Add(page);

        }
    }
}
