/*
 * Defines plain data records for a saved copy of user state: profile and currency values, saved
 * main characters as NyankoSaveData entries, achievements, volume settings and payment
 * information. PaymentInfoData maps an age bracket to a spending limit through a table indexed by
 * the enum value.
 */
using System.Collections.Generic;

public class UserDataBackup
{
	public string ID { get; set; }
	
	public string Name { get; set; }
	
	// チュートリアル進行度合い
	public int TutorialProgress { get; set; }
	
	// 購入ジェム(無料時代からの引継ぎで0)
	public int FreeJewel { get; set; }
	
	// プレミアムジェム
	public int PurchaseJewel { get; set; }
	
	public int Soul { get; set; }
	
	// マネー通貨
	public int FreeMoney { get; set; }
	
	public Buff.CheatItemBuff CheatItem { get; set; }
	
	public List<NyankoSaveData> NyankoList { get; set; }

	/// <summary>
	/// Created with the object, so Achievement and paymentInfo are non-null unless reassigned.
	/// </summary>
	public Data.Achievement Achievement = new Data.Achievement();

	// 選択されている保有キャラクターのカウント
	public int SelectedNyankoIndex { get; set; }

	public float BgmVolume { get; set; }
	public float SeVolume { get; set; }

    public PaymentInfoData paymentInfo = new PaymentInfoData();
}

public class NyankoSaveData
{
	public int id;

	// NORMAL-ROOT
	public int num;
	public int createdAt;
	public bool is_new;
	
	public NyankoSaveData(int id, int num, bool is_new, int createdAt) {
		this.id = id;
		this.num = num;
		this.is_new = is_new;
		this.createdAt = createdAt;
	}
	
	/// <summary>
	/// Parameterless form gives an all-zero record with is_new false.
	/// </summary>
	public NyankoSaveData() {
		this.id = 0;
		this.num = 0;
		this.is_new = false;
		this.createdAt = 0;
	}
}

public class PaymentInfoData
{
    public PaymentInfoData()
    {
        borderLine = BorderLine.None;
        LastPayDate = 0;
        MonthlyPay = 0;
    }
    
    public enum BorderLine {
        None = 0,
        Under13,
        Under20,
        Adult,
    }
    
    public BorderLine borderLine;
    public long LastPayDate;
    public int MonthlyPay;	//今月の課金

    readonly int[] paymentLimitValue = {
      0, 5000, 30000, -1
    };
    
    /// <summary>
    /// The enum's integer value is the array index: None gives 0, Under13 5000, Under20 30000 and
    /// Adult -1, so the table must keep one entry per member in declaration order.
    /// </summary>
    public int paymentLimit {
        get {
            return paymentLimitValue[(int)borderLine];
        }
    }
}
