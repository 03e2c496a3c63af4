/*
 * Text box for short menu messages: the text can be replaced or appended to, and the timed
 * overload destroys the whole object after the given seconds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/ErrorMessage")]
public class ErrorMessage : MonoBehaviour
{
	public SpriteText text;

	public void AddToMessage(string message)
	{
		text.Text += message;
	}

	public void SetMessage(string message)
	{
		text.Text = message;
	}

	public void SetMessage(string message, float time)
	{
		text.Text = message;
		StartCoroutine(DelayedDestroy(time));
	}

	private IEnumerator DelayedDestroy(float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(this.gameObject);
	}
}
