/*
 * Models a one-row ring parsed from a string, where the count of '>' is player health, the count
 * of '<' is core health and '▓' is the wall. ExecImpact moves those numbers, and ToString redraws
 * the string from them.
 */
namespace StepBack.WorldEmulator;

using System.Linq;
using System.Text;

public class Fight {
	public int ringSize;

	public int playerHealth;
	public int coreHealth;

	public int wallPos;
	/// <summary>
	/// Health fills cells from the row's ends, so each gap is the cells left between that run and
	/// the wall.
	/// </summary>
	public int spaceBetweenPlayerAndWall {
		get => wallPos - playerHealth;
	}
	public int spaceBetweenCoreAndWall {
		get => ((ringSize - 1) - wallPos) - coreHealth;
	}

	public bool playerAgainstWall {
		get => spaceBetweenPlayerAndWall == 0;
	}
	public bool coreAgainstWall {
		get => spaceBetweenCoreAndWall == 0;
	}

	public bool playerCritical {
		get => playerHealth == 0 && playerAgainstWall;
	}
	public bool coreCritical {
		get => coreHealth == 0 && coreAgainstWall;
	}

	public Fight(string current) {
		ringSize = current.Length;
		playerHealth = current.ToArray().Where(it => it == '>').Count();
		coreHealth = current.ToArray().Where(it => it == '<').Count();
		wallPos = current.IndexOf('▓');
	}

	/// <summary>
	/// For the ring "&gt; ▓ &lt;" and Player damage 3, the player grows to 2, then pushes the wall
	/// to 3 and grows to 3. The core now touches the wall, so a step is skipped and the result is
	/// "&gt;&gt;&gt;▓&lt;".
	/// </summary>
	public void ExecImpact(CoreBattleSide side, int dmg) {
		if (side == CoreBattleSide.Player) {
			for (int i = 0; i < dmg; i++) {
				// Once both sides touch the wall, the damage comes off core health, which is
				// clamped at zero.
				if (playerAgainstWall && coreAgainstWall) {
					if (i == 0) {
						coreHealth -= dmg;
						if (coreHealth < 0) coreHealth = 0;
						break;
					} else {
						coreHealth--;
						if (coreHealth < 0) coreHealth = 0;
					}
				} else if (playerAgainstWall && !coreAgainstWall) {
					wallPos++;
					playerHealth++;
					if (coreAgainstWall) {
						i++;
					}
				} else if (!playerAgainstWall) {
					playerHealth++;
				}
			}
		} else {
			for (int i = 0; i < dmg; i++) {
				if (coreAgainstWall && playerAgainstWall) {
					if (i == 0) {
						playerHealth -= dmg;
						if (playerHealth < 0) playerHealth = 0;
						break;
					} else {
						playerHealth--;
						if (playerHealth < 0) playerHealth = 0;
					}
				} else if (coreAgainstWall && !playerAgainstWall) {
					wallPos--;
					coreHealth++;
					if (playerAgainstWall) {
						i++;
					}
				} else if (!coreAgainstWall) {
					coreHealth++;
				}
			}
		}
	}

	public override string ToString() {
		var current = new StringBuilder();
		for (int i = 0; i < ringSize; i++) current.Append(' ');
		
		for (int i = 0; i < playerHealth; i++) current[i] = '>';
		for (int i = 0; i < coreHealth; i++) current[ringSize - i - 1] = '<';
		// The wall is written last, so it overwrites any health mark in its cell.
		current[wallPos] = '▓';

		return current.ToString();
	}
}
