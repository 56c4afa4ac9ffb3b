namespace Apocalypse.Signals
{
    public partial class ApplySkillToAutoTargetSignal
    {
        /// <summary>
        /// No payload: the skill goes to the target the auto targeting has locked.
        /// </summary>
        public class Data
        {
        }
    }
}
