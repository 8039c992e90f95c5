using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000303 RID: 771
public class IapInfo
{
    // Token: 0x1700039D RID: 925
    // (get) Token: 0x06000F9B RID: 3995 RVA: 0x00053309 File Offset: 0x00051709
    // (set) Token: 0x06000F9C RID: 3996 RVA: 0x00053311 File Offset: 0x00051711
    public int id { get; set; }

    // Token: 0x1700039E RID: 926
    // (get) Token: 0x06000F9D RID: 3997 RVA: 0x0005331A File Offset: 0x0005171A
    // (set) Token: 0x06000F9E RID: 3998 RVA: 0x00053322 File Offset: 0x00051722
    public int gold { get; set; }

    // Token: 0x1700039F RID: 927
    // (get) Token: 0x06000F9F RID: 3999 RVA: 0x0005332B File Offset: 0x0005172B
    // (set) Token: 0x06000FA0 RID: 4000 RVA: 0x00053333 File Offset: 0x00051733
    public int diamond { get; set; }

    // Token: 0x170003A0 RID: 928
    // (get) Token: 0x06000FA1 RID: 4001 RVA: 0x0005333C File Offset: 0x0005173C
    // (set) Token: 0x06000FA2 RID: 4002 RVA: 0x00053344 File Offset: 0x00051744
    public float price { get; set; }

    // Token: 0x170003A1 RID: 929
    // (get) Token: 0x06000FA3 RID: 4003 RVA: 0x0005334D File Offset: 0x0005174D
    // (set) Token: 0x06000FA4 RID: 4004 RVA: 0x00053355 File Offset: 0x00051755
    public float oldPrice { get; set; }

    // Token: 0x170003A2 RID: 930
    // (get) Token: 0x06000FA5 RID: 4005 RVA: 0x0005335E File Offset: 0x0005175E
    // (set) Token: 0x06000FA6 RID: 4006 RVA: 0x00053366 File Offset: 0x00051766
    public int hot { get; set; }

    // Token: 0x170003A3 RID: 931
    // (get) Token: 0x06000FA7 RID: 4007 RVA: 0x0005336F File Offset: 0x0005176F
    // (set) Token: 0x06000FA8 RID: 4008 RVA: 0x00053377 File Offset: 0x00051777
    public int value { get; set; }

    // Token: 0x170003A4 RID: 932
    // (get) Token: 0x06000FA9 RID: 4009 RVA: 0x00053380 File Offset: 0x00051780
    // (set) Token: 0x06000FAA RID: 4010 RVA: 0x00053388 File Offset: 0x00051788
    public int colorbar { get; set; }

    // Token: 0x170003A5 RID: 933
    // (get) Token: 0x06000FAB RID: 4011 RVA: 0x00053391 File Offset: 0x00051791
    // (set) Token: 0x06000FAC RID: 4012 RVA: 0x00053399 File Offset: 0x00051799
    public int noads { get; set; }

    // Token: 0x170003A6 RID: 934
    // (get) Token: 0x06000FAD RID: 4013 RVA: 0x000533A2 File Offset: 0x000517A2
    // (set) Token: 0x06000FAE RID: 4014 RVA: 0x000533AA File Offset: 0x000517AA
    public int addpercent { get; set; }

    // Token: 0x170003A7 RID: 935
    // (get) Token: 0x06000FAF RID: 4015 RVA: 0x000533B3 File Offset: 0x000517B3
    // (set) Token: 0x06000FB0 RID: 4016 RVA: 0x000533BB File Offset: 0x000517BB
    public int bikeid { get; set; }
}
