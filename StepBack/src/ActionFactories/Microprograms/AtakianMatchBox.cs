/*
 * Plain mutable holder of an integer type, a marked flag, integer grid coordinates and separate
 * float visual coordinates.
 */
using StepBack.ActionFactories;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;


namespace StepBack.ActionFactories.Microprograms;
public class AtakianMatchBox
{

	public int Type;
	public bool IsMarked;
	public int X;
	public int Y;

	public float VisualX;
	public float VisualY;
}
