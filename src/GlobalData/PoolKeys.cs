/*
 * Constant string keys that name pooled objects: penguins, gift boxes, particle effects and
 * floating UI items. The _UI_ particle keys are separate entries from their world-space
 * counterparts, such as the two sparkle keys.
 */
namespace GlobalData
{
	public class PoolKeys
	{
		public const string PINGU_KEY = "pingu";
		public const string SPAWN_PARTICLE_KEY = "spawn_particle";
		public const string MERGE_PARTICLE_KEY = "merge_particle";
		public const string PINGU_GIFTBOX_KEY = "pingu_giftbox";

		public const string GEM_PARTICLE_UI_KEY = "gem_particle_ui";
		public const string COINS_PARTICLE_UI_KEY = "coins_particle_ui";
		public const string SPARKLE_PARTICLE_UI_KEY = "sparkle_particle_ui";

		public const string SPARKLE_PARTICLE_KEY = "sparkle_particle";

		public const string FLOATING_UI_COLLECTIBLES_KEY = "floatingui_collectible";
		public const string FLOATING_UI_PUZZLES_KEY = "floatingui_puzzle";
	}
}
