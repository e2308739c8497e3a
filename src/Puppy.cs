/// <summary>
/// The six pups in the order of the pup-indexed arrays; NONE comes last, for no pup chosen.
/// </summary>
public enum Puppy { Chase, Marshall, Rocky, Rubble, Skye, Zuma, NONE }
