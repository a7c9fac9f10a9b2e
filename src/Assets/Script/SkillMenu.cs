using UnityEngine;

// The HUD's skill menu: the girl's glide (Skill2) and aircraft flight (Skill3).
public class SkillMenu : MonoBehaviour
{
    public Skill2 skill2;
    public Skill3 skill3;
}
