using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29.Print
{
    /// <summary>
    /// PrintSozoku.cs がビルドに戻るまでの間の PrintSozoku.Load (印刷クラスの作成) の写し。
    /// 白紙印刷の画面 (名前空間 Hand.Fendevio.Sozok29) から呼ぶ PrintSozoku は、Hand.Fendevio.Sozok29.PrintSozoku
    /// があればそちらになり、なければ using の先のこのクラスになります。PrintSozoku.cs を戻したら、このファイルは消します。
    /// </summary>
    internal static class PrintSozoku
    {
		/// <summary>
		/// 印刷クラスのインスタンスを作成して返す。
		/// </summary>
		/// <param name="id_">帳票を識別するためのID</param>
		/// <returns>印刷クラスのインスタンス</returns>
		public static SozokuPrintClass Load(string id_, DataManager dm_)
		{
			switch (id_) {
				case "ISANBU":
				case "ISANCL":
				case "ISANCR":
					return new PrintISANBU(id_, dm_);
				case "KKIHON":
				case "KSOZK1":
				case "KSOZK2":
					return new PrintKKIHON(id_, dm_);
				case "KZYUZO":
					return new PrintKZYUZO(id_, dm_);
				case "KZDIRS":
					return new PrintKZDIRS(id_, dm_);
				case "KZTPS1":
				case "KZTS12":
				case "KZTS13":
				case "KZTS14":
					return new PrintKZTPS1(id_, dm_);
				case "KZTPS2":
				case "KZTS22":
				case "KZTS23":
				case "KZTS24":
					return new PrintKZTPS2(id_, dm_);
				case "KZDIRZ":
					return new PrintKZDIRZ(id_, dm_);
				case "KZTPZ1":
				case "KZTZ12":
				case "KZTZ13":
				case "KZTZ14":
					return new PrintKZTPZ1(id_, dm_);
				case "KZTPZ2":
				case "KZTZ22":
				case "KZTZ23":
				case "KZTZ24":
					return new PrintKZTPZ2(id_, dm_);
				case "HTOTI1":
				case "HTOTI2":
				case "HTOTI3":
					return new PrintHTOTI1(id_, dm_);
                case "HSYAK1":
                case "HSYAK2":
                    return new PrintHSYAK1(id_, dm_);
				case "HNOUTI":
					return new PrintHNOUTI(id_, dm_);
				case "HEIGYO":
					return new PrintHEIGYO(id_, dm_);
				case "HZYOZY":
					return new PrintHZYOZY(id_, dm_);
				case "HTENTO":
					return new PrintHTENTO(id_, dm_);
				case "HHZ010":
				case "HHZ012":
				case "HHZ020":
				case "HHZ030":
				case "HHZ040":
				case "HHZ050":
				case "HHZ060":
				case "HHZ070":
				case "HHZ080":
					return new PrintHHZ0KN(id_, dm_);
				case "HHZ0C1":
					return new PrintHHZ0C1(id_, dm_);
				case "HTEIKI":
					return new PrintHTEIKI(id_, dm_);
				case "HYOKIN":
					return new PrintHYOKIN(id_, dm_);
				case "HSANRI":
					return new PrintHSANRI(id_, dm_);
				case "SZAIRI":
					return new PrintSZAIRI(id_, dm_);
				case "S01000":
				case "S01001":
					return new PrintS01000(id_, dm_);
				case "S010S0":
				case "S010S1":
					return new PrintS010S0(id_, dm_);
				case "S010F1":
					return new PrintClassS010F1(id_, dm_);
				case "S010F2":
					return new PrintClassS010F2(id_, dm_);
				case "S02000":
					return new PrintS02000(id_, dm_);
				case "S03000":
					return new PrintS03000(id_, dm_);
				case "S030S0":
				case "S030S1":
					return new PrintS030S0(id_, dm_);
				case "S04000":
					return new PrintS04000(id_, dm_);
				case "S04020":
					return new PrintS04020(id_, dm_);
				case "S05000":
					return new PrintS05000(id_, dm_);
				case "S050F0":
					return new PrintS050F0(id_, dm_);
				case "S050F1":
					return new PrintS050F1(id_, dm_);
				case "S06000":
					return new PrintS06000(id_, dm_);
				case "S07000":
					return new PrintS07000(id_, dm_);
                case "S08000":
                case "S080S0":
                    // S080S0 is built as S08000, and S11F40 and S11F41 below are built as S11F40,
                    // so the print class never sees the requested variant ID. The same goes for
                    // the "_C" IDs, which map to their base forms.
                    return new PrintS08000("S08000", dm_);
                case "S08200":
                    return new PrintS08200(id_, dm_);
                case "S082S0":
                    return new PrintS082S0(id_, dm_);
                case "S082F1":
                    return new PrintS082F1(id_, dm_);
                case "S082F2":
                    return new PrintS082F2(id_, dm_);
                case "S082F3":
                    return new PrintS082F3(id_, dm_);
                case "S08400":
                    return new PrintS08400(id_, dm_);
                case "S084S0":
                    return new PrintS084S0(id_, dm_);
                case "S084F1":
                    return new PrintS084F1(id_, dm_);
                case "S08300":
                    return new PrintS08300(id_, dm_);
                case "S083S0":
                    return new PrintS083S0(id_, dm_);
                case "S08500":
                    return new PrintS08500(id_, dm_);
                case "S085S0":
                    return new PrintS085S0(id_, dm_);
                case "S085F1":
                    return new PrintS085F1(id_, dm_);
				case "S09000":
					return new PrintS09000(id_, dm_);
				case "S10000":
					return new PrintS10000(id_, dm_);
				case "S11000":
					return new PrintS11000(id_, dm_);
				case "S11200":
					return new PrintS11200(id_, dm_);
				case "S11F10":
					return new PrintS11F10(id_, dm_);
				case "S11F21":
				case "S11F22":
					return new PrintS11F21(id_, dm_);
				case "S11F2S":
					return new PrintS11F2S(id_, dm_);
				case "S11F2X":
					return new PrintS11F2X(id_, dm_);
				case "S11F23":
					return new PrintS11F23(id_, dm_);
				case "S11F30":
					return new PrintS11F30(id_, dm_);
                case "S11F40":
                case "S11F41":
                    return new PrintS11F40("S11F40", dm_);
				case "S12000":
					return new PrintS12000(id_, dm_);
				case "S13000":
					return new PrintS13000(id_, dm_);
				case "S14000":
					return new PrintS14000(id_, dm_);
				case "S15000":
				case "S15001":
					return new PrintS15000(id_, dm_);
				case "S150S0":
					return new PrintS150S0(id_, dm_);
                case "S01000_C":
                    return new PrintS01000("S01000", dm_);
                case "S11F21_C":
                    return new PrintS11F21("S11F21", dm_);
                case "S15000_C":
                    return new PrintS15000("S15000", dm_);
				// The CRZ, TEZ and KSA groups reuse one class each and pass id_ through, so the
				// class is expected to branch on the exact ID, including the "_T" and "_H"
				// suffixes.
				case "CRZ310_H":
				case "CRZ310":
				case "CRZ991":
				case "RISIZE":
					return new PrintCRZ310(id_, dm_);
				case "CRZ160":
					return new PrintCRZ160(id_, dm_);
				case "MUL010":
					return new PrintMUL010(id_, dm_);
                case "TEZ000":
                case "TEZ020":
                    return new PrintTEZ020(id_, dm_);
                case "KSA010":
                    return new PrintKSA010(id_, dm_);
                case "KSA011":
                    return new PrintKSA011(id_, dm_);
                case "KSA020":
                    return new PrintKSA020(id_, dm_);
                case "KSA030":
                    return new PrintKSA030(id_, dm_);
                case "TEA065":
                    return new PrintTEA065(id_, dm_);
                case "KSB010":
                    return new PrintKSB010(id_, dm_);
                case "KSA010_T":
                    return new PrintKSA010(id_, dm_);
                case "KSA011_T":
                    return new PrintKSA011(id_, dm_);
                case "KSA020_T":
                    return new PrintKSA020(id_, dm_);
                case "KSA030_T":
                    return new PrintKSA030(id_, dm_);
                case "KSA010_H":
                    return new PrintKSA010(id_, dm_);
                case "KSA011_H":
                    return new PrintKSA011(id_, dm_);
                case "KSA020_H":
                    return new PrintKSA020(id_, dm_);
                case "KSA030_H":
                    return new PrintKSA030(id_, dm_);
                                
				// The message box appears before the throw, so any caller that catches this
				// FormatException still leaves a dialog that has already been shown. This includes
				// IsEnabled and the Preview catch, which then also shows M64.
				default:
					MessageBox.Show("帳票が存在しません。", id_, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					throw new FormatException();
			}
		}
    }
}
