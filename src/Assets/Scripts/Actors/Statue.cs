/*
 * Chains statues by activation. Enabling a statue with a non-empty nextStatueList starts a
 * wait_time timer, after which NextAction enables one random statue from each list and disables
 * this one. Interact jumps straight to interactNextStatue, first disabling an active
 * interactTarget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Statue : MonoBehaviour
{
    public List<Statue> nextStatueList;
    public List<Statue> branchStatueList;
    public float wait_time;
    public Statue interactTarget;
    public Statue interactNextStatue;
    void Start () {
	}
    void Update()
    {
    }
    void OnEnable()
    {
        if (nextStatueList.Count > 0)
        {
            StartCoroutine(Next());
        }
    }
    IEnumerator Next()
    {
        yield return new WaitForSeconds(wait_time);
        NextAction();
        yield return null;
    }
    public void Interact()
    {
        // Once this statue is disabled, Unity stops its pending Next timer as well.
        if (interactTarget)
        {
            if (interactTarget.gameObject.activeSelf)
            {
                interactTarget.gameObject.SetActive(false);
                interactNextStatue.gameObject.SetActive(true);
                this.gameObject.SetActive(false);
            }
        }
        else if (interactNextStatue)
        {
            interactNextStatue.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
    public void NextAction()
    {
        if (nextStatueList.Count > 0)
        {
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to Count
            // - 1.
            nextStatueList[Random.Range(0, nextStatueList.Count)].gameObject.SetActive(true);
        }
        if (branchStatueList.Count > 0)
        {
            branchStatueList[Random.Range(0, branchStatueList.Count)].gameObject.SetActive(true);
        }
        this.gameObject.SetActive(false);
    }
}
