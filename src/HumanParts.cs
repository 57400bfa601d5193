/// <summary>
/// The body part a shot hits, which scales its damage in EnemyView.OnApplyDamage.
/// </summary>
public enum HumanParts {
	Head,
	Crotch,
	Forearm,
	Pelvis,
	Spine,
	Thigh,
	Upperarm
}
