/*
 * Pairs a round number with a string of data for that round.
 */
using UnityEngine;

public class MLPRndSum{

	public int round;
	public string data;
	public MLPRndSum( int _round, string _data ){
		round = _round;
		data = _data;
	}
}
