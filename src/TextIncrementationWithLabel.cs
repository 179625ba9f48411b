/*
 * Shows a fixed label next to an animated number. SetText writes the label and passes every other
 * argument unchanged to the linked TextIncrementation.
 */
using UnityEngine;

public class TextIncrementationWithLabel : MonoBehaviour {
	
	public SpriteText m_LabelText;
	public TextIncrementation m_IncText;

	void OnDestroy() {
	    m_LabelText = null;
	    m_IncText = null;
	}

	public void SetText( string i_LabelText ,float i_ValueStart, float i_ValueEnd, float i_TimeToLerp, Callback i_CallbackEnd, string i_PostText = "" , FabricManagerExt.SoundEvent i_SoundToPlay = FabricManagerExt.SoundEvent.ui_wcisc_coin_in , bool i_SoundLoop = true, bool i_Int = true) {

		// Both references must be assigned before SetText is called.
		m_LabelText.Text = i_LabelText;
		m_IncText.SetText(i_ValueStart,i_ValueEnd,i_TimeToLerp,i_CallbackEnd,i_PostText,i_SoundToPlay,i_SoundLoop,i_Int);
	}
}
