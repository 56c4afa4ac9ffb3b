/*
 * Exposes the geometry buffs for attackers and for defenders, and whether they are active.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Navigation
{
    public interface IBuffProvider
    {
        GeometryBuffs AttackerBuffs { get; }
        
        GeometryBuffs DefenceBuffs { get; }
        
        bool IsBuffActive { get; }

    }
}
