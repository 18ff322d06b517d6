/*
 * Applies a melee strike on the character grid. Each method looks at the attacker's own cell and
 * the cells ahead of it in one direction, and calls Damage on any entity found there. Left and
 * right reach two cells; up and down reach one. A cell counts only if its glyph is in the entity
 * set and NanoEntity.FindEntity returns an entity at that exact point. Bounds checks stop at the
 * grid edge rather than wrapping.
 */
using System;
using System.Drawing;

namespace StepBack.Assets.NanoEntities
{
	public class NanoAttack
	{
		public static void AttackLeft(char[][] render, Point CurrentLocation)
		{
			// The own cell is struck too. When called from Spawn, this cell has just been set to
			// the attack glyph, which is not in the entity set, so nothing is hit here on that
			// first call.
			Point currentPoint = new Point(CurrentLocation.X, CurrentLocation.Y);
			char currentChar = render[currentPoint.Y][currentPoint.X];
			if ("↕↔☺☻ΣαßΓπ".Contains(currentChar))
			{
				var otherEntity = NanoEntity.FindEntity(currentPoint);

				if (otherEntity != null)
				{
					otherEntity.Damage();
				}
			}

			// Keeps the target column at 0 or more, so at X = 0 only the own cell is checked.
			if (CurrentLocation.X > 0)
			{
				Point attackPoint = new Point(CurrentLocation.X - 1, CurrentLocation.Y);
				char attackChar = render[attackPoint.Y][attackPoint.X];
				if ("↕↔☺☻ΣαßΓπ".Contains(attackChar))
				{
					var otherEntity = NanoEntity.FindEntity(attackPoint);

					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
			}

			// Second cell of reach. At X = 1 the cell at X = 0 is struck, but X = -1 is skipped.
			if (CurrentLocation.X > 1)
			{
				Point extraPoint = new Point(CurrentLocation.X - 2, CurrentLocation.Y);
				char extraChar = render[extraPoint.Y][extraPoint.X];
				if ("↕↔☺☻ΣαßΓπ".Contains(extraChar))
				{
					var otherEntity = NanoEntity.FindEntity(extraPoint);

					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
			}
		}

		public static void AttackRight(char[][] render, Point CurrentLocation)
		{
			Point currentPoint = new Point(CurrentLocation.X, CurrentLocation.Y);
			char currentChar = render[currentPoint.Y][currentPoint.X];
			if ("↕↔☺☻ΣαßΓπ".Contains(currentChar))
			{
				var otherEntity = NanoEntity.FindEntity(currentPoint);

				if (otherEntity != null)
				{
					otherEntity.Damage();
				}
			}

			// Row 0's length is used as the width of every row. With width 10, X = 8 strikes X = 9
			// but skips the two-cell reach.
			if (CurrentLocation.X < render[0].Length - 1)
			{
				Point attackPoint = new Point(CurrentLocation.X + 1, CurrentLocation.Y);
				char attackChar = render[attackPoint.Y][attackPoint.X];
				if ("↕↔☺☻ΣαßΓπ".Contains(attackChar))
				{
					var otherEntity = NanoEntity.FindEntity(attackPoint);

					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
			}

			// For width 10 this holds up to X = 7, whose extra target is X = 9, the last column.
			if (CurrentLocation.X < render[0].Length - 2)
			{
				Point extraPoint = new Point(CurrentLocation.X + 2, CurrentLocation.Y);
				char extraChar = render[extraPoint.Y][extraPoint.X];
				if ("↕↔☺☻ΣαßΓπ".Contains(extraChar))
				{
					var otherEntity = NanoEntity.FindEntity(extraPoint);

					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
			}
		}

		public static void AttackUp(char[][] render, Point CurrentLocation)
		{
			Point currentPoint = new Point(CurrentLocation.X, CurrentLocation.Y);
			char currentChar = render[CurrentLocation.Y][CurrentLocation.X];
			if ("↕↔☺☻ΣαßΓπ".Contains(currentChar))
			{
				var otherEntity = NanoEntity.FindEntity(currentPoint);

				if (otherEntity != null)
				{
					otherEntity.Damage();
				}
			}

			// Vertical attacks reach one row only; there is no second-cell check.
			if (CurrentLocation.Y > 0)
			{
				Point attackPoint = new Point(CurrentLocation.X, CurrentLocation.Y - 1);

				char attackChar = render[attackPoint.Y][attackPoint.X];
				if ("↕↔☺☻ΣαßΓπ".Contains(attackChar))
				{
					var otherEntity = NanoEntity.FindEntity(attackPoint);

					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
			}
		}

		public static void AttackDown(char[][] render, Point CurrentLocation)
		{
			Point currentPoint = new Point(CurrentLocation.X, CurrentLocation.Y);
			char currentChar = render[CurrentLocation.Y][CurrentLocation.X];
			if ("↕↔☺☻ΣαßΓπ".Contains(currentChar))
			{
				var otherEntity = NanoEntity.FindEntity(currentPoint);

				if (otherEntity != null)
				{
					otherEntity.Damage();
				}
			}

			if (CurrentLocation.Y < render.Length - 1)
			{
				Point attackPoint = new Point(CurrentLocation.X, CurrentLocation.Y + 1);

				char attackChar = render[attackPoint.Y][attackPoint.X];
				if ("↕↔☺☻ΣαßΓπ".Contains(attackChar))
				{
					var otherEntity = NanoEntity.FindEntity(attackPoint);

					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
			}
		}
	}
}
