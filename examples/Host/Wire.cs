using System;
using UnityEngine;

/// <summary>
/// What a scene file keeps in a button's, input field's or slider's event: the component and the
/// method it calls. Instantiate points the target at the copy, as the engine does.
/// </summary>
public class Wire : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;

    public void Invoke()
    {
        target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
    }
}
