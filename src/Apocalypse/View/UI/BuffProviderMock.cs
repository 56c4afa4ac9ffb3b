using Apocalypse.Model.Entity.Skill;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.View.UI
{
    internal class BuffProviderMock : IBuffProvider
    {
        public GeometryBuffs AttackerBuffs { get { return new GeometryBuffs(); } }
        public GeometryBuffs DefenceBuffs { get { return new GeometryBuffs();} }
        public bool IsBuffActive { get { return true; } }
    }

    internal class PropertyModificatorMock : PropertyModificator
    {
        /// <summary>
        /// The property is passed through unchanged, with a fixed second argument of 1.
        /// </summary>
        public PropertyModificatorMock(AffectedProperty prop) : base(prop, 1)
        {
        }

        public override void Cancel()
        {
            
        }

        public override void Apply()
        {
            
        }
    }
}
