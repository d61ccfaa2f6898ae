/*
 * Shows the VIP benefit text. Levels 1 to 10 index the parallel name and bonus arrays at levelVip
 * - 1, and level 0 or below shows the generic text about earning EXP.
 */
using UnityEngine;

public class PanelQuyenLoi : MonoBehaviour
{
	public UILabel TextQL;
	string[] percent = new string[] {"30%", "20%", "10%", "40%", "80%", "150%", "250%", "400%", "500%", "650%"};
	string[] VipName = new string[] {"Kim Cương", "Vàng", "Bạc", "Kim Cương đen", "RUBY", "Hồng Ngọc", "Ngọc Lục Bảo đỏ", "Ngọc Bích", "Hoàng Hậu", "Hoàng Đế"};
	// Use this for initialization
	void Start ()
	{
		SetMessage (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.VipLevel);
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void CloseMessageBox ()
	{
		Destroy (gameObject);
	}
	/// <summary>
	/// The branch is decided by the singleton's VipLevel, but the text uses the levelVip argument.
	/// Example: level 2 reads "Vàng" and "20%".
	/// </summary>
	public void SetMessage (int levelVip)
	{
		if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.VipLevel > 0) {
			TextQL.text = "Quyền lợi : Tại cấp dộ vip " + VipName [levelVip - 1] + " bạn sẽ nhận thêm " + percent [levelVip - 1] + " khi nạp tiền. Bạn sẽ không bị kích bởi người chơi ở cấp độ thấp hơn";
		} else {
			TextQL.text = "Thắng trong bàn chơi bạn sẽ nhận được điểm Exp , 100% Exp bạn sẽ được danh hiệu VIP Bạc , và được tặng 10% mỗi lần nạp koin.";
		} 
	}
}
