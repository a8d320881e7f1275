/*
 * Serializable data holders with no logic of their own: each class keeps its data in private
 * fields marked [SerializeField] and exposes them through properties that only read or write that
 * field. Unity's serializer and JsonUtility go by field names, not property names, so short names
 * such as nf or rd are the keys in the serialized form. RndSumFeedModel nests eight
 * PlrTeamSumFeedModel records beside its round number.
 */
using System;
using UnityEngine;

namespace BrateDor.Multiplayer{
//=============================================
	[System.Serializable]
	internal class OwlFeedModel{
		/// <summary>
		/// Renaming any of these private fields changes the key it is written under, so JSON
		/// written with the old key is no longer read into it and the field keeps its default.
		/// </summary>
		[SerializeField]
		private string nf;
		[SerializeField]
		private string ub;
		[SerializeField]
		private string uf;
		[SerializeField]
		private int po;
		public string nameFirebase {
			get{ return nf; }
			set{ nf = value; }
		}
		public string uidFacebook {
			get{ return ub; }
			set{ ub = value; }
		}
		public string uidFirebase {
			get{ return uf; }
			set{ uf = value; }
		}
		public int position {
			get{ return po; }
			set{ po = value; }
		}
	}
//=============================================
	[System.Serializable]
	internal class GameStartFeedModel{
		/// <summary>
		/// This is the only member, and it is serialized because it is public; a new instance holds
		/// 1, so its serialized form always carries one value.
		/// </summary>
		public int xx = 1;
	}
//=============================================
	[System.Serializable]
	internal class ChatFeedModel{
		[SerializeField]
		private string ms;
		public string msg {
			get{ return ms; }
			set{ ms = value; }
		}
	}
//=============================================
	[System.Serializable]
	internal class MoveFeedModel{
		[SerializeField]
		private int rd;
		[SerializeField]
		private int tk;
		/// <summary>
		/// JsonUtility writes enums as their underlying integer, so reordering or renumbering
		/// Suit.Color members changes how stored or received values are read.
		/// </summary>
		[SerializeField]
		private Suit.Color st;
		[SerializeField]
		private int gv;
		public int round {
			get{ return rd; }
			set{ rd = value; }
		}
		public int trick {
			get{ return tk; }
			set{ tk = value; }
		}
		public Suit.Color suit {
			get{ return st; }
			set{ st = value; }
		}
		public int gameVal {
			get{ return gv; }
			set{ gv = value; }
		}
	}
//-------------------------------------------
	[System.Serializable]
	internal class DeckFeedModel{
		[SerializeField]
		private int rd;
		/// <summary>
		/// The cards are carried as a single string; nothing here parses or checks its format.
		/// </summary>
		[SerializeField]
		private string cs;
		[SerializeField]
		private int dr;
		[SerializeField]
		private int mr;
		[SerializeField]
		private int di;
		public int round {
			get{ return rd; }
			set{ rd = value; }
		}
		public string cards {
			get{ return cs; }
			set{ cs = value; }
		}
		public int dealer {
			get{ return dr; }
			set{ dr = value; }
		}
		public int master {
			get{ return mr; }
			set{ mr = value; }
		}
		public int deckIndex {
			get{ return di; }
			set{ di = value; }
		}
	}
//-------------------------------------------
	[System.Serializable]
	internal class BidFeedModel{
		[SerializeField]
		private int pr;
		[SerializeField]
		private int rd;
		[SerializeField]
		private int bd;
		[SerializeField]
		private bool ib;
		/// <summary>
		/// Short names are unique only within one class: bc here backs bidCount, while in
		/// PlrTeamSumFeedModel it backs basicPoints.
		/// </summary>
		[SerializeField]
		private int bc;
		[SerializeField]
		private int di;
		public int player {
			get{ return pr; }
			set{ pr = value; }
		}
		public int round {
			get{ return rd; }
			set{ rd = value; }
		}
		public int bid {
			get{ return bd; }
			set{ bd = value; }
		}
		public bool isBlindBid {
			get{ return ib; }
			set{ ib = value; }
		}
		public int bidCount {
			get{ return bc; }
			set{ bc = value; }
		}
		public int deckIndex {
			get{ return di; }
			set{ di = value; }
		}
	}
//-------------------------------------------
	[System.Serializable]
	internal class TrumpFeedModel{
		[SerializeField]
		private int tp;
		[SerializeField]
		private int rd;
		public int trump {
			get{ return tp; }
			set{ tp = value; }
		}
		public int round {
			get{ return rd; }
			set{ rd = value; }
		}
	}
//=============================================
	[System.Serializable]
	public class RndSumFeedModel{
		[SerializeField]
		private int rd;
		/// <summary>
		/// Eight nested records are serialized inline under these public field names, and round is
		/// the only other data this class holds.
		/// </summary>
		public PlrTeamSumFeedModel p1,p2,p3,p4,t1,t2,t3,t4;
		public int round {
			get{ return rd; }
			set{ rd = value; }
		}
	}
//=============================================
	[System.Serializable]
	public class PlrTeamSumFeedModel{
		/// <summary>
		/// This starts at -1 rather than 0, so an instance built in code reads bidNum as -1 until a
		/// value is set.
		/// </summary>
		[SerializeField]
		private int bn = -1;
		[SerializeField]
		private bool ib;
		[SerializeField]
		private bool rt;
		[SerializeField]
		private int hn;
		/// <summary>
		/// Like suit in MoveFeedModel, this is written as the enum's integer value.
		/// </summary>
		[SerializeField]
		private EndRoundUtils.ObjectiveKotStatus ks;
		[SerializeField]
		private int sp;
		[SerializeField]
		private float bc;
		[SerializeField]
		private float bs;
		[SerializeField]
		private float py;
		[SerializeField]
		private float bg;
		public int bidNum {
			get{ return bn; }
			set{ bn = value; }
		}
		public bool isBlind {
			get{ return ib; }
			set{ ib = value; }
		}
		public bool reachedTarget {
			get{ return rt; }
			set{ rt = value; }
		}
		public int handsNum {
			get{ return hn; }
			set{ hn = value; }
		}
		public EndRoundUtils.ObjectiveKotStatus objKotStatus {
			get{ return ks; }
			set{ ks = value; }
		}
		public int scrapPoints {
			get{ return sp; }
			set{ sp = value; }
		}
		public float basicPoints {
			get{ return bc; }
			set{ bc = value; }
		}
		public float bonusPoints {
			get{ return bs; }
			set{ bs = value; }
		}
		public float penaltyPoints {
			get{ return py; }
			set{ py = value; }
		}
		public float bagsPenalty {
			get{ return bg; }
			set{ bg = value; }
		}
	}
//============================================================
}
