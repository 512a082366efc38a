/*
 * Singleton that caches the EventSystem on its own GameObject in OnAwake and lets other scripts
 * set the selected UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemManager : Overridable.SingletonBehaviour<EventSystemManager>
{
    private EventSystem _eventSystem;
    protected override void OnAwake()
    {
        _eventSystem = GetComponent<EventSystem>();
    }

    public void SetFirstSelected(GameObject obj)
    {
        _eventSystem.SetSelectedGameObject(obj);
    }
}
