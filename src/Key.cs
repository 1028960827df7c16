/*
 * On its first trigger entry by any collider, fires the Collect trigger, shows the effect and adds
 * one to KeyAmount; later entries do nothing.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject effect;
    private bool collected;

    private void OnTriggerEnter(Collider other)
    {
        if (!collected) Collect();
    }
    private void Collect()
    {
        collected = true;
        animator.SetTrigger("Collect");
        effect.SetActive(true);
        Brasanix.Profile.I.KeyAmount++;
    }
}
