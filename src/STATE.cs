namespace Yandere {
/// <summary>
/// Named state numbers (Character.state), the same numbers as Character's st.
/// </summary>
public enum STATE {
	GOTO_TOILET = 18,	// st.actToilet
	FOLLOW_ME = 20,		// st.FollowMe
	GOTO_CAFE = 34,		// st.cafe
	SHOP_LEARN = 13,	// st.afterSchool: after the evening shop, go home ("授業終了後、家にかえる")
}
}
