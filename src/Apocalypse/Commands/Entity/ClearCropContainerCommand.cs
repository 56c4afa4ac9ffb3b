/*
 * Empties a crop container in a single step, first keeping a copy of its last non-null content in
 * TempFieldWasContent.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Commands.Entity
{
    //Close crop container so the harvester will be able to continue the work.
    public class ClearCropContainerCommand : GameCommand
    {
        public ClearCropContainerCommand(Unit unit, CropContainer container)
        {
            Container = container;
        }
        
        protected override GameCommandStatus PerformStep()
        {
            // The null check keeps the earlier record when an already empty container is cleared
            // again.
            if (Container.Content != null)
            {
                Container.TempFieldWasContent = Container.Content;
            }
            
            Container.Content = null;
            // IsEmpty is set together with Content, so both agree after the step.
            Container.IsEmpty = true;
            
            return GameCommandStatus.Complete;
        }

        public override void Dispose()
        {
            
        }

        public class Factory : Factory<Unit, CropContainer, ClearCropContainerCommand>
        {
        }

        public readonly CropContainer Container;
    }
}
