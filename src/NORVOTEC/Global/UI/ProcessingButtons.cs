/*
 * Handles only the TapStart tag, sending in order a button-tap sound, a UI state change to the
 * tap's target screen, and two analytics events: a button tap and a screen visit from the source
 * to the target.
 */
using UnityEngine;
using NORVOTEC.Global;
using NORVOTEC.Global.UI;
using NORVOTEC.Solitaire.Data;
using NORVOTEC.Solitaire;
using NORVOTEC.Signals;

namespace NORVOTEC.Global.UI
{
	public class ProcessingButtons : ProcessingBase
		, IReceive<SignalTapButton>
	{
		bool _isInit = false;

	  	public ProcessingButtons()
	  	{
	  		Debug.Log ("ProcessingLobby :ProcessingLobby");
	  	}

        public void HandleSignal(SignalTapButton arg)
		{
			if (arg.tag == Tag.TapStart) 
			{
				Debug.Log ("ProcessingButtons : HandleSignal : Tag.TapStart  name: " + arg.Name);
				ProcessingSignals.Send(new SignalSoundFX(SignalSoundFX.Tag.PlaySFX, name: Sound.API.ButtonTap));
				ProcessingSignals.Send(new SignalUIChange(Tag.StateChange, name: arg.To));
				ProcessingSignals.Send(new SignalAnaliticsData(Tag.StateChange, name: "TapButton"));
				ProcessingSignals.Send(new SignalAnaliticsData(Tag.StateChange, name: "ScreenVisit",from: arg.From, to: arg.To));
			}
		}
	}
}
