/*
 * Activating the skill blocks normal shooting and spawns the aiming arrow, moved right of
 * startArrowPosition by half its rendered width.
 */
using UnityEngine;

public class SonicWaveSkill : Skill
{    
    [SerializeField] private Transform startArrowPosition;
    [SerializeField] private Transform endArrowPosition;
    [SerializeField] private GameObject sonicWaveAttackPrefab;
    private GameObject skillArrow;

    public override void ActivateSkill()
    {
        base.ActivateSkill();
        // SonicWaveProjectile sets canShoot back to true when it starts.
        PlayerController.canShoot = false;
        SpawnSonicWaveSkillArrow();
    }
    private void SpawnSonicWaveSkillArrow()
    {
        skillArrow = Instantiate(sonicWaveAttackPrefab, startArrowPosition.position, startArrowPosition.rotation);
        float halfArrowWidth = skillArrow.GetComponent<Renderer>().bounds.size.x / 2;
        skillArrow.transform.position = new Vector2(skillArrow.transform.position.x + (halfArrowWidth), skillArrow.transform.position.y);
    }
}
