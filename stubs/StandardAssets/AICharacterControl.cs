// Stand-in for Standard Assets' AICharacterControl (global namespace, as its callers name it): the sources only enable, disable and destroy it.
using UnityEngine;

public class AICharacterControl : MonoBehaviour
{
    public Transform target;
}
