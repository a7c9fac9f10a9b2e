/*
 * Lets the player finish this machine by releasing Fire1 inside its trigger: outputObject is shown
 * and this object deactivates itself, so the action happens only once.
 */
using UnityEngine;

public class DestroyedMachine : MonoBehaviour
{
    public GameObject disassemble_Object;
    public GameObject need_assemble_Object;

    public GameObject outputObject;
    void Start()
    {


    }

    public void Disassemble()
    {
        //놓인상태로 원래 상태대로 변환시켜준다.
        //겹치지 않도록
        disassemble_Object.SetActive(true);
        outputObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void Assemble()
    {
        need_assemble_Object.SetActive(false);
        outputObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("desM");
            if (ManagerClass.Instance.GetFixedButtonUp("Fire1"))

            {
                // If a part still needs assembling it is hidden; otherwise the disassembled pieces
                // are shown.
                if (need_assemble_Object)
                    Assemble();
                else
                {
                    Disassemble();
                }
            }
        }
    }
}
