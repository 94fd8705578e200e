/*
 * A two-value enum whose default, being the zero member, is All.
 */
namespace MultiverseCards.Terrain;

public enum CarveFilter { All, ThinOnly }
