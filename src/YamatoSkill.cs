/*
 * Activates the base skill, then enables the Yamato object, which runs its visit.
 */
using UnityEngine;

public class YamatoSkill : Skill{
    [SerializeField] private GameObject yamato;

    public GameObject Yamato => yamato;

    public override void ActivateSkill() {
        base.ActivateSkill();
        yamato.SetActive(true);
    }
}
