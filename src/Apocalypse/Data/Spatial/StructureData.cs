/*
 * Serializable set of fields describing one structure; PageData clones structures and re-places
 * them through Origin and Orientation when copying pages, and uses their footprint when trimming.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Services;
using UnityEngine;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Data.Spatial {
    [Serializable]
    public class StructureData {
        public float Armor;
        public Vector2 BlockOffset;
        public Vector2 BlockSize;
        /// <summary>
        /// VisionFlags defaults to Me; every other field starts at its type's default.
        /// </summary>
        public VisionFlags VisionFlags = VisionFlags.Me;
        public float DamageReduction;
        public float Durability;
        public NavPointFlags Flags;
        public float Height;
        public float Hp;
        public Vector2 Offset;
        public Direction Orientation;
        public WorldPosition Origin;
        public string RulesetId;
        public Vector2 Size;
        public string SkinId;
        public string Uid;
        public GeometryBuffs AttackerBuffs;
        public GeometryBuffs DefenceBuffs;
        public string DamagedEventId;
        public string DestroyedEventId;

        /// <summary>
        /// Copies all twenty fields by assignment into a new instance; a field added to the class
        /// must also be listed here or clones will lose it.
        /// </summary>
        public StructureData Clone() {
            return new StructureData {
                Uid = Uid,
                Hp = Hp,
                Durability = Durability,
                DamageReduction = DamageReduction,
                Armor = Armor,
                Flags = Flags,
                Height = Height,
                Size = Size,
                Orientation = Orientation,
                Origin = Origin,
                SkinId = SkinId,
                Offset = Offset,
                BlockSize = BlockSize,
                BlockOffset = BlockOffset,
                RulesetId = RulesetId,
                VisionFlags = VisionFlags,
                AttackerBuffs = AttackerBuffs,
                DefenceBuffs = DefenceBuffs,
                DamagedEventId = DamagedEventId,
                DestroyedEventId = DestroyedEventId
            };
        }
    }
}
