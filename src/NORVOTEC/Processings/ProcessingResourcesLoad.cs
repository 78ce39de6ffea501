/*
 * Loads the location ScriptableObject for the current stage when a Location signal named
 * "Location" arrives. It caches the result in DataGameLocations.dataLocations and, on success,
 * starts music and ambient sound through signals.
 */
using DG.Tweening;
using NORVOTEC.Data;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Processings
{
    public class ProcessingResourcesLoad : ProcessingBase, IReceive<SignalResourceInit>, IRecieve
    {
        public ProcessingResourcesLoad() : base()
        {
            Debug.Log("ProcessingResourcesLoad :ProcessingResourcesLoad");
        
        }
        public void HandleSignal(SignalResourceInit arg)
        {
            String name = arg.Name;

            switch (arg.tag)
            {
                case SignalResourceInit.Tag.Location:

                    if (name == "Location")
                    {
                        int stage = Toolbox.Get<DataGameSession>().stage;
                    Debug.Log( "ProcessingResourcesLoad :Location " + stage );

                    // A filled cache slot ends the handler early: nothing is reloaded and no music
                    // or ambient signals are sent.
                    if ( Toolbox.Get<DataGameLocations>().dataLocations[stage] != null  )
                        return;

                    // The resource name is picked by arg.Value, while the cache slot is picked by
                    // the session stage; the lobby sends the stage as Value.
                    String sLocation = "Data/Solitaire/Locations/" + Toolbox.Get<DataGameLocations>().stringLocations[arg.Value];

                        DataLocationSO location = Resources.Load<DataLocationSO>(sLocation);
                    Debug.Log("ProcessingResourcesLoad :load " + sLocation);

                    // Resources.Load returns null when nothing of that type is at the path.
                    // Nothing is then cached, so the next signal tries again.
                    if (location != null) { 
                        Debug.Log(location.name);
                        Toolbox.Get<DataGameLocations>().dataLocations[stage] = location;

                      // Sent only after caching, because ProcessingSounds reads the clips from
                      // dataLocations[stage].
                      ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlayMusic });
                      ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlayAmbient });

                    }                    
                    }
            break;
            }
        }




    }
}
