/*
 * Holds the serializable state of a crop container: a content id, the previous content id and a
 * label, carried under include tag 102 of GameEntityData. The three strings take part in equality,
 * hashing and ToString after the base entity fields.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[Serializable]
	public class CropContainerData : GameEntityData
	{
		[ProtoMember(1)]
		public string ContentId;

		[ProtoMember(2)]
		public string WasContentId;
		
		[ProtoMember(3)]
		public string Label;

		protected bool Equals(CropContainerData other)
		{
			// string.Equals(a, b) compares ordinally and returns true when both strings are null.
			return base.Equals(other) && string.Equals(ContentId, other.ContentId) && string.Equals(WasContentId, other.WasContentId) && string.Equals(Label, other.Label);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((CropContainerData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				// A null string adds 0 at its step, so the hash never dereferences it.
				hashCode = (hashCode * 397) ^ (ContentId != null ? ContentId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (WasContentId != null ? WasContentId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Label != null ? Label.GetHashCode() : 0);
				return hashCode;
			}
		}

		public static bool operator ==(CropContainerData left, CropContainerData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(CropContainerData left, CropContainerData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			return $"{base.ToString()}, ContentId: {ContentId}, Label: {Label}, WasContentId: {WasContentId}";
		}
	}
}
