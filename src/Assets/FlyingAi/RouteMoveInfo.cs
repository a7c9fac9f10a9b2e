using UnityEngine;
using ExtraData;

public class RouteMoveInfo : MonoBehaviour
{
    // Start is called before the first frame update

    public RouteMove obj;
    public FlyRoute fr;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Gives obj the route fr and starts it moving toward that route.
    /// </summary>
    public void Action(){

        obj.FlyRoute = fr;
        obj.end =false;
        obj.Action();
    }
}
