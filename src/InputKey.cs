/*
 * Sends a message while a key is held, with a lockout of Delay real seconds after enabling and
 * after each send, so holding the key repeats every Delay seconds. KeyCode.None reacts to any key.
 */
using UnityEngine;

public class InputKey : MonoBehaviour 
{
    public KeyCode Key;

    public string Event = "OnClick";
	public GameObject EventReciever;
    public float Delay = 0.5f;

    float _activeTime;

    public float T;

    public void OnEnable()
    {
        _activeTime = Time.realtimeSinceStartup + Delay;
    }

	public void Start()
    {
        _activeTime = Time.realtimeSinceStartup + Delay;
    }

    public void Update()
    {
        T = Time.realtimeSinceStartup;

        // Real time is used, so changing timeScale, even pausing it, doesn't freeze the lockout.
        if (_activeTime > Time.realtimeSinceStartup) return;

        if (Input.GetKey(Key))
        {
            Send();
            _activeTime = Time.realtimeSinceStartup + Delay;
        }

        if (Key == KeyCode.None && Input.anyKey)
        {
            Send();
            _activeTime = Time.realtimeSinceStartup + Delay;
        }
    }

    private void Send()
    {
        if (string.IsNullOrEmpty(Event)) return;
        // Without EventReciever, the message goes to the components on this object.
        if (EventReciever != null) EventReciever.SendMessage(Event);
        else SendMessage(Event);
    }

}
