/*
 * Resolves which atlas texture, material and rotation to draw for a tile surface, reading per-type
 * and per-decoration configs from the injected registry. Lookups go in two steps: find the config
 * for the texture type and decoration, then pick the edge config for the requested edge, falling
 * back through rotated variants and generic edges. A chosen texture variant then becomes a
 * TileAtlasData with the atlas index, the atlas rect and the summed rotation. A default edge
 * config is computed once, in the constructor, and serves as the last fallback.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Config;
using Apocalypse.Setup.Registry;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelInit {

  public class TileTextureRepository {

    private readonly TileTextureRegistry _registry;
    private readonly TileTextureConfig.EdgeConfig _defaultTileConfig;

    /// <summary>
    /// Each group lists edge shapes that are 90-degree turns of one another, in turn order, so a
    /// shape can be drawn by rotating any other member of its group that has textures. The rotation
    /// is 90 times the difference of their positions in the group.
    /// </summary>
    private List<EdgeType[]> _edgeAutoRotations = new List<EdgeType[]>() {
      new[] { EdgeType.Top, EdgeType.Left, EdgeType.Bottom, EdgeType.Right },
      new[] { EdgeType.TopLeft, EdgeType.BottomLeft, EdgeType.BottomRight, EdgeType.TopRight },
      new[] { EdgeType.Horizontal, EdgeType.Vertical },
      new[] { EdgeType.TopLeftIn, EdgeType.BottomLeftIn, EdgeType.BottomRightIn, EdgeType.TopRightIn },
    };

    [Inject]
    public TileTextureRepository(TileTextureRegistry registry) {
      _registry = registry;
      // The Empty type with Default decoration must exist in the registry, or FindConfigForType
      // throws and construction fails. While this call runs, the field is still unset, so the last
      // fallback in the edge lookup yields null here.
      _defaultTileConfig = GetTextureConfig(TextureType.Empty, EdgeType.None, DecorationType.Default);
    }

    public Material[] Materials => _registry.Materials;

    /// <summary>
    /// This overload honours the surface's decoration. The overload below always searches with
    /// Default decoration.
    /// </summary>
    public int CountTextureVariations(SurfaceData surface) {
      var textureData = GetTextureConfig(surface.Texture, surface.EdgeType, surface.Decor);
      return textureData == null ? 0 : textureData.Textures.Length;
    }

    public int CountTextureVariations(TextureType type, EdgeType edgeType) {
      var typeData = FindConfigForType(type);
      var textureData = GetTextureConfig(typeData, edgeType);
      if (textureData == null) {
        return 0;
      }
      return textureData.Textures.Length;
    }

    public TileAtlasData GetTextureData(SurfaceData surface) {
      return GetTextureData(surface.Texture, surface.EdgeType, surface.Decor, surface.Variation);
    }

    /// <summary>
    /// Rotation adds the auto-rotation angle from GetEdgeAutoRotations to the config's own
    /// SourceRotation. An exact or generic match keeps whatever Rotation it was configured with.
    /// </summary>
    public TileAtlasData GetTextureData(TextureType type, EdgeType edgeType, DecorationType decor, int variant) {
      var typeData = FindConfigForType(type, decor);
      var textureData = GetTextureConfig(typeData, edgeType);
      var tileData = GetTexture(textureData, variant);
      return new TileAtlasData() {
        MaterialIndex = tileData.AtlasIndex,
        Rect = tileData.AtlasRect,
        Rotation = textureData.Rotation + textureData.SourceRotation,
      };
    }

    public TileTextureConfig.EdgeConfig GetTextureConfig(TextureType type, EdgeType edgeType, DecorationType decor) {
      var typeData = FindConfigForType(type, decor);
      return GetTextureConfig(typeData, edgeType);
    }

    private TileTextureConfig FindConfigForType(TextureType type, DecorationType decor = DecorationType.Default) {
      TileTextureConfig typeData = _registry.Data.Find(data => data.Type == type && data.Decor == decor);
      if (typeData == null) {
        throw new InvalidOperationException(string.Format("Texture data for type={0} decor={1} not found", type, decor));
      }
      return typeData;
    }

    /// <summary>
    /// Fallback order is an exact edge match, then a rotated member of the edge's group, then the
    /// None edge, then the Cross edge, then the shared default. A type with no edges at all throws
    /// instead.
    /// </summary>
    private TileTextureConfig.EdgeConfig GetTextureConfig(TileTextureConfig typeData, EdgeType edgeType) {
      if (typeData.Edges.Length == 0) {
        throw new InvalidOperationException(string.Format("No texture data defined for type={0}", typeData));
      }
      TileTextureConfig.EdgeConfig textureData;
      textureData = Array.Find(typeData.Edges, data => data.Edge == edgeType);
      if (textureData != null) {
        return textureData;
      }
      textureData = GetEdgeAutoRotations(typeData, edgeType);
      if (textureData != null) {
        return textureData;
      }
      textureData = Array.Find(typeData.Edges, data => data.Edge == EdgeType.None);
      if (textureData != null) {
        return textureData;
      }
      textureData = Array.Find(typeData.Edges, data => data.Edge == EdgeType.Cross);
      if (textureData != null) {
        return textureData;
      }
      return _defaultTileConfig;
    }

    /// <summary>
    /// Only the first group containing the requested edge is tried, and within it the first entry
    /// in group order that has a config wins. For example, asking for Left (index 1) when only Top
    /// (index 0) is defined gives 90 * (1 - 0) = 90. Asking for Top when only Right (index 3)
    /// exists gives 90 * (0 - 3) = -270. The returned config is new, and it carries the source
    /// edge's type and textures.
    /// </summary>
    private TileTextureConfig.EdgeConfig GetEdgeAutoRotations(TileTextureConfig typeData, EdgeType edgeType) {
      foreach (EdgeType[] rotationGroup in _edgeAutoRotations) {
        int foundIndex = Array.IndexOf(rotationGroup, edgeType);
        if (foundIndex < 0) {
          continue;
        }
        for (int i = 0; i < rotationGroup.Length; i++) {
          EdgeType rotationType = rotationGroup[i];
          TileTextureConfig.EdgeConfig rotationTextureData =
            Array.Find(typeData.Edges, edge => edge.Edge == rotationType);
          if (rotationTextureData == null) {
            continue;
          }
          return new TileTextureConfig.EdgeConfig() {
            Edge = rotationType,
            Rotation = 90f * (foundIndex - i),
            Textures = rotationTextureData.Textures,
          };
        }
      }
      return null;
    }

    /// <summary>
    /// A negative or out-of-range variant falls back to the first texture rather than failing. For
    /// example, variant 5 with three textures returns Textures[0].
    /// </summary>
    private TileTextureConfig.TextureData GetTexture(TileTextureConfig.EdgeConfig textureData, int variant) {
      if (textureData.Textures.Length == 0) {
        throw new InvalidOperationException(string.Format("No textures defined for type={0}", textureData));
      }
      if (variant > -1 && textureData.Textures.Length > variant) {
        return textureData.Textures[variant];
      }
      return textureData.Textures[0];
    }

    public struct TileAtlasData {
      public int MaterialIndex;
      public Rect Rect;
      public float Rotation;
    }
  }
}
