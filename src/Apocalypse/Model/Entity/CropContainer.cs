/*
 * Represents a labelled spot on the map that holds a configurable model as its content. It is
 * built with no armor, zero hit points and zero weight, and is identified by its label and
 * position. Serialization writes the label and the base entity fields; the content ids are written
 * as empty strings.
 */
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model.Entity
{
    public class CropContainer : GameEntity
    {
        #region 构造函数

        /// <summary>
        /// Base params give null armor, 0 hit points, weight 0f, and the move and hit event ids
        /// "move" and "on_hit".
        /// </summary>
        public CropContainer(WorldPosition position, IConfigurabeModelContract content, string label, NavigationSettings navigationSettings)
            : base(new EntityConstructionParams(null, 0, position, navigationSettings, 0f, "move", "on_hit", null))
        {
            Content = content;
            Label = label;
            // The instance id joins the label and the position's text with a space, so two
            // containers with the same label at the same position share an id.
            InstanceId = label + " " + position;
        }

        #endregion

        #region 属性

        public IConfigurabeModelContract Content { get; set; }
        /// <summary>
        /// This value is not read or written by this class's own members.
        /// </summary>
        public IConfigurabeModelContract TempFieldWasContent { get; set; }

        public string Label { get; private set; }

        public bool IsEmpty { get; set; }

        #endregion

        #region 函数

        public override GameEntityData GetSerializationData()
        {
            var data = new CropContainerData
            {
                ContentId = string.Empty,
                WasContentId = string.Empty,
                Label = Label,
            };

            return FillBaseSerializationData(data);
        }

        #endregion
    }
}
