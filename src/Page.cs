/// <summary>
/// One page of the song: a [step, row] grid for each channel.
/// </summary>
public class Page {
	public bool[,] ins1Notes;
	public bool[,] ins2Notes;
	public bool[,] percNotes;
}
