/*
 * Exposes the game session's stage and level as console-editable properties through the Opencoding
 * command handler system. Setting stage also makes sure a ProcessingResourcesLoad exists in the
 * Toolbox and then sends a Location resource-init signal carrying the new stage.
 */
using NORVOTEC.Data;
using NORVOTEC.Processings;
using NORVOTEC.Signals;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

namespace NORVOTEC
{
    public class ConsoleStageCommand : MonoBehaviour
    {
        private void Awake()
        {
            // Registers this instance so that the attributed stage and level properties become
            // console commands.
            CommandHandlers.RegisterCommandHandlers(this);
        }
        
        [Opencoding.CommandHandlerSystem.CommandHandler(Description = "Set Stage param")]
        int stage
        {
            get { return Toolbox.Get<DataGameSession>().stage; }
            set 
            { 
                Toolbox.Get<DataGameSession>().stage = value;

                // The guard keeps repeated stage changes from adding a second
                // ProcessingResourcesLoad.
                if (!Toolbox.Contains<ProcessingResourcesLoad>())
                {
                    Toolbox.Add<ProcessingResourcesLoad>();
                }
                
                ProcessingSignals.Send(new SignalResourceInit()
                {
                    tag = SignalResourceInit.Tag.Location,
                    Name = "Location",
                    Value = value,
                }); 
            }
        }
        
        [Opencoding.CommandHandlerSystem.CommandHandler(Description = "Set Level param")]
        int level
        {
            get { return Toolbox.Get<DataGameSession>().level; }
            set { Toolbox.Get<DataGameSession>().level = value; }
        }
    }
}
