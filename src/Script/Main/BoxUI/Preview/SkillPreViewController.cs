using Newtonsoft.Json.Linq;
using Script.MethodEvent.Bag;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.BoxUI.Preview
{
    /// <summary>
    /// Class <c>SkillPreViewController</c> là máy chiếu sử dụng để hiển thị thuộc tính kỹ năng.
    /// </summary>
    public class SkillPreViewController : MonoBehaviour
    {
        // Nguồn xem trước kỹ năng.
        string _source;
        // Tên kỹ năng.
        [SerializeField] TextMeshProUGUI nameItem;
        // Text mẫu sol.
        [SerializeField] TextMeshProUGUI demoLeft;
        // Text mẫu giữa.
        [SerializeField] TextMeshProUGUI demoCenter;
        // Danh sách dữ liệu.
        [SerializeField] GameObject dataList;
        // Mẫu button.
        [SerializeField] GameObject demoButton;
        // Danh sách nút bấm.
        [SerializeField] GameObject dataListButton;
        // Lưu chỉ số hiện tại
        int _index = 0;
        // Lưu số lượng nút bấm.
        int _count = 0;
        // Lựu dữ liệu.
        JArray _data;

        /// <summary>
        /// Hàm <c>ResetButton</c> dùng để khởi tạo lại nút bấm.
        /// </summary>
        void ResetButton()
        {
            // Counting restarts so that the new buttons are named from buttonSkill_0 upward,
            // matching the names _index is looked up by.
            _count = 0;
            // Duyệt toàn bộ vật phẩm và xoá đi.
            foreach (Transform child in dataListButton.transform)
            {
                // Nếu tên không phải là nút bấm mẫu thì xoá đi.
                if (child.name != "Button")
                {
                    // Everything else under the list is a previous clone and is removed.
                    Destroy(child.gameObject);
                }
                else
                {
                    // The child named "Button" is the template that gets cloned, so it is hidden
                    // and kept instead of destroyed.
                    child.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hàm <c>CreateButton</c> dùng để tạo ra các nút bấm.
        /// </summary>
        void CreateButton()
        {
            // Khởi tạo
            _index = 0;
            // Đặt lại nút bấm.
            ResetButton();
            // Nếu nguồn mở ra không phải là kỹ năng bị động thì sẽ cho phép gắn vào phím tắt.
            if (_source != "bidong")
            {
                // Each entry pairs a label at index 0 with an action at index 1, which the loop
                // below reads by position.
                List<ArrayList> buttonsNormal = new List<ArrayList>();
                // Duyệt từ 0 -> 11 tức dể tạo ra 12 phím tắt.
                for (byte i = 0; i < 12; i++)
                {
                    // Khởi tạo biến khác.
                    byte newi = i;
                    // Lưu miêu tả vị trí.
                    string decription = "";
                    // Nếu i + 1 = 10 thì đang là vị trí của phép chia.
                    if (i + 1 == 10)
                    {
                        // Keys 10 to 12 carry these operator symbols in their labels.
                        decription += " (/)";
                    }
                    // Nếu i + 1 = 11 thì đang là vị trí của phép nhân.
                    if (i + 1 == 11)
                    {
                        decription += " (*)";
                    }
                    // Nếu i + 1 = 12 thì đang là vị trí của phép trừ.
                    if (i + 1 == 12)
                    {
                        decription += " (-)";
                    }
                    // Nạp button vào danh sách bình thường.
                    buttonsNormal.Add(new ArrayList {
                        Msg.Sub("skill_set_key") + " " + (i + 1) + decription,
                        new Action(() =>
                        {
                            // Gắn vật phẩm vào bàn phím tắt.
                            GanPhimTat.GanPhimChoVatPham(Cover.String(_data[0]), newi, "skill");
                        })
                    });
                }
                // Duyệt danh sách button normal.
                foreach (ArrayList ButtonCategory in buttonsNormal)
                {
                    // Nếu nguồn cho chỉ là xem thì bỏ qua bước này.
                    if (_source == "view")
                    {
                        // Clones are made only when the source is not "view". The close button
                        // below is always added.
                        continue;
                    }
                    // Khởi tạo nút bấm mới.
                    GameObject buttonObj = Instantiate(demoButton, demoButton.transform.parent);
                    // Kích hoạt nút bấm.
                    buttonObj.SetActive(true);
                    // Đặt tên nút bấm.
                    buttonObj.name = "buttonSkill_" + _count;
                    // Đặt text nút bấm.
                    buttonObj.GetComponent<ItemButtonClickController>().SetText(ButtonCategory[0].ToString());
                    // Đặt hành động nút bấm.
                    buttonObj.GetComponent<ItemButtonClickController>().SetAction((Action)ButtonCategory[1]);
                    // Tăng _count.
                    _count++;
                }
            }
            // Khởi tạo nút bấm mới.
            GameObject buttonObject = Instantiate(demoButton, demoButton.transform.parent);
            // Kích hoạt nút bấm.
            buttonObject.SetActive(true);
            // Đặt tên nút bấm.
            buttonObject.name = "buttonSkill_" + _count;
            // Đặt text nút bấm.
            buttonObject.GetComponent<ItemButtonClickController>().SetText(Msg.Sub("close"));
            // Tăng _count.
            _count++;
            // Di chuyển góc nhìn.
            View.MoveTop(dataListButton.transform.parent.transform.parent.GetComponent<ScrollRect>());
        }

        /// <summary>
        /// Hàm <c>UpdateMove</c> dùng để cập nhật di chuyển item.
        /// </summary>
        void UpdateMove()
        {
            // Lấy cuộn.
            ScrollRect scrollView = dataListButton.transform.parent.transform.parent.GetComponent<ScrollRect>();
            // Lấy đối tượng người dùng chọn.
            GameObject select = dataListButton.transform.Find("buttonSkill_" + _index)?.gameObject;
            // Nếu có thì kích hoạt chọn đối tượng này.
            if (select)
            {
                // Update clears the highlight on the old button before changing _index, so only
                // the newly selected button is lit.
                select.GetComponent<ItemButtonClickController>().Active(true);
            }
            // Di chuyển đến button người dùng chọn.
            View.Move(select, scrollView);
        }

        /// <summary>
        /// Hàm <c>Update</c> dùng để update mỗi frame.
        /// </summary>
        void Update()
        {
            // Nếu người dùng nhấn phím xuống dưới hoặc phím lên trên.
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Lấy button đang chọn.
                GameObject select = dataListButton.transform.Find("buttonSkill_" + _index)?.gameObject;
                // Nếu thao tác thành công.
                if (select)
                {
                    // Đặt trạng thái button về chưa chọn.
                    select.GetComponent<ItemButtonClickController>().Active(false);
                }
                // Nếu nhấn phím xuống dưới.
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    // Tăng _index.
                    _index++;
                }
                // Nếu nhấn phím lên trên.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    // Giảm index.
                    _index--;
                }
                // Nếu chỉ số nhỏ hơn 0.
                if (_index < 0)
                {
                    // Đặt _index về cuối cùng.
                    _index = _count - 1;
                }
                // Nếu chỉ số vượt quá giới hạn.
                if (_index >= _count)
                {
                    // Đặt _inex về 0.
                    _index = 0;
                }
                // Sau khi nhấn phím lên hoặc xuống cần cập nhật di chuyển.
                UpdateMove();
            }
            // Nếu nhấn phím trái hoặc sang phải.
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // Đóng máy chiếu.
                CallUI.ClosePreView();
            }
            // Nếu nhấn phím enter.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Nếu index quá giới hạn thì chấm dứt thao tác.
                if (_index >= _count)
                {
                    // Enter is ignored while no button is selected, for example after a "view"
                    // preview sets _index to -1.
                    return;
                }
                // Nếu chỉ số âm thì chấm dứt thao tác.
                if (_index < 0)
                {
                    return;
                }
                // Lấy đối tượng người dùng chọn.
                GameObject select = dataListButton.transform.Find("buttonSkill_" + _index)?.gameObject;
                // Nếu có thì kích hoạt chọn đối tượng này.
                if (select)
                {
                    // Gọi click button.
                    select.GetComponent<ItemButtonClickController>().ClickBtn();
                }
            }
        }

        /// <summary>
        /// Hàm <c>Left</c> dùng để thêm dữ liệu bên trái.
        /// </summary>
        /// <param name="text">Nội dung văn bản.</param>
        /// <param name="color">Màu sắc người dùng muốn hiển thị.</param>
        TextMeshProUGUI Left(string text, string color = "")
        {
            // Both templates are hidden again on every call, so only the active clones are
            // visible.
            demoLeft.gameObject.SetActive(false);
            demoCenter.gameObject.SetActive(false);
            // Tạo ra vật phẩm mẫu.
            GameObject clone = Instantiate(
                demoLeft.gameObject,
                demoLeft.transform.parent
            );
            // Mở hoạt động vật phẩm mẫu.
            clone.SetActive(true);
            // Lấy TextMeshProUGUI.
            TextMeshProUGUI tmpro = clone.GetComponent<TextMeshProUGUI>();
            // Gắn nội dung.
            tmpro.text = text;
            // Nếu có màu thì áp dụng màu.
            if (color != "")
            {
                tmpro.color = Cover.Color(color);
            }
            // Đặt lại tên để tiện sau này xoá.
            clone.name = "cloneInt";
            // The text component is returned so the caller can restyle this one line, as the
            // description does.
            return tmpro;
        }

        /// <summary>
        /// Hàm <c>Center</c> dùng để thêm dữ liệu ở giữa.
        /// </summary>
        /// <param name="text">Nội dung văn bản.</param>
        /// <param name="color">Màu sắc người dùng muốn hiển thị.</param>
        void Center(string text, string color = "")
        {
            demoCenter.gameObject.SetActive(false);
            demoLeft.gameObject.SetActive(false);
            // Tạo ra vật phẩm mẫu.
            GameObject clone = Instantiate(
                demoCenter.gameObject,
                demoCenter.transform.parent
            );
            // Mở hoạt động vật phẩm mẫu.
            clone.SetActive(true);
            // Đặt lại tên để tiện sau này xoá.
            clone.name = "cloneInt";
            // Gắn nội dung.
            clone.GetComponent<TextMeshProUGUI>().text = text;
            // Nếu có màu thì áp dụng màu.
            if (color != "")
            {
                // With an empty color, the clone keeps the template's color.
                clone.GetComponent<TextMeshProUGUI>().color = Cover.Color(color);
            }
        }

        /// <summary>
        /// Hàm <c>ResetData</c> dùng để đặt lại dữ liệu.
        /// </summary>
        void ResetData()
        {
            // Only the demo_left and demo_center templates survive this pass. Every clone named
            // "cloneInt" is destroyed.
            demoLeft.gameObject.SetActive(false);
            demoCenter.gameObject.SetActive(false);
            // Duyệt toàn bộ vật phẩm và xoá đi.
            foreach (Transform child in dataList.transform)
            {
                // Nếu tên của đối tượng là demo_left thì bỏ qua.
                if (child.name == "demo_left")
                {
                    continue;
                }
                // Nếu tên của đối tượng là demo_center thì bỏ qua.
                if (child.name == "demo_center")
                {
                    continue;
                }
                // Xoá đối tượng hiện tại.
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Hàm <c>Show</c> hiển thị thuộc tính kỹ năng.
        /// </summary>
        /// <param name="data">Dữ liệu kỹ năng (mã và bậc).</param>
        /// <param name="source">Nguồn mở ra.</param>
        public void Show(JArray data, string source = "")
        {
            // Lấy bậc.
            int level = Cover.Int(data[1]);
            // Xoá sạch dữ liệu.
            ResetData();
            // Gắn dữ liệu
            _data = data;
            // Lấy mã vật phẩm từ dữ liệu.
            string item = Cover.String(data[0]);
            // Gắn nguồn lấy về.
            _source = source;
            // Lấy thông tin vật phẩm.
            JObject skill = Cache.GetSkill(item);
            // Nếu skill là null.
            if (skill == null)
            {
                // When the skill is not in the cache, the panel is left cleared, and neither the
                // title nor the buttons are rebuilt. _data and _source have already been replaced.
                return;
            }
            // The description line is shrunk, underlined and colored blue to set it apart from the
            // stat lines.
            nameItem.text = Msg.Sub(Cover.String(skill["name"]));
            Center(Msg.Sub("skill_basic"));
            TextMeshProUGUI text = Left(Msg.Sub(Cover.String(skill["mota"])));
            text.fontSize = 13f;
            text.fontStyle = FontStyles.Underline;
            text.color = Cover.Color("#005eff");
            // The type label is localized from the same "type" value that the switch below
            // branches on.
            Left(Msg.Sub("skill_basic_type") + " " + Msg.Sub(Cover.String(skill["type"])));
            // Lấy kiểu kỹ năng.
            string skillType = Cover.String(skill["type"]);
            // Kiểm tra kiểu vật phẩm.
            switch (skillType)
            {
                // Nếu là kĩ năng tấn công.
                case "tancong":
                    // Khởi tạo tin nhắn.
                    string message;
                    // Khởi tạo giá trị tấn công.
                    int MinDame;
                    // Khởi tạo mana cần.
                    int manaNeed;
                    // Khởi tạo time await.
                    string timeAwait;
                    // Lấy giá trị tấn công.
                    message = Msg.Sub("skill_basic_show_attack");
                    // This uses integer division, so the level bonus grows only per whole hundred
                    // of the base value. For example, value 250 at level 3 gives 250 + 2 * 3 =
                    // 256, and any base value under 100 gets no bonus at all.
                    MinDame = Cover.Int(skill["value"]) + Cover.Int(skill["value"]) / 100 * level;
                    // An "st" of 1 selects the first damage-kind wording, and any other value
                    // selects the second.
                    string Test = Cover.Byte(skill["st"]) == 1 ? Msg.Sub("skill_basic_show_type1") : Msg.Sub("skill_basic_show_type2");
                    message = message.Replace("sat_thuong", MinDame.ToString());
                    message = message.Replace("loai_satx_thuong", Test);
                    Left(message);
                    message = Msg.Sub("skill_basic_show_mpNeed");
                    // The energy cost adds one hundredth of itself and does not scale with level.
                    // For example, mp 250 gives 252, and mp 99 stays 99.
                    manaNeed = Cover.Int(skill["mp"]) + Cover.Int(skill["mp"]) / 100;
                    byte typeMp = Cover.Byte(Cover.Int(skill["typeMp"]));
                    // When typeMp is 1, the cost is a percentage, so it is clamped to 0..100
                    // before display, and a "%" sign is appended further down.
                    if (typeMp == 1)
                    {
                        // The clamp runs before the text is built, so a percentage cost never
                        // shows above 100 or below 0.
                        manaNeed = (manaNeed > 100) ? 100 : manaNeed;
                        manaNeed = (manaNeed < 0) ? 0 : manaNeed;
                    }
                    message = message.Replace("nl_can", manaNeed.ToString());
                    if (typeMp == 1)
                    {
                        message += "%";
                    }
                    Left(message);
                    timeAwait = Msg.Sub("skill_basic_show_time");
                    // Dividing by 1f only turns the integer into a float for ToString, so the
                    // number shown is the same value in float formatting.
                    timeAwait = timeAwait.Replace("time_await", (Cover.Int(skill["time"]) / 1f).ToString());
                    Left(timeAwait);
                    // A skill without a "sea" field is treated as a land skill.
                    bool sea = false;
                    if (skill["sea"] != null)
                    {
                        sea = Cover.Bool(skill["sea"]) ? true : false;
                    }
                    else
                    {
                        sea = false;
                    }
                    if (sea)
                    {
                        Left(Msg.Sub("skill_sea"), "#E6484C");
                    }
                    else
                    {
                        Left(Msg.Sub("skill_land"), "#FB00FF");
                    }
                    // Nếu có thì đây là skill có buff hiệu ứng.
                    if (skill["buff"] != null)
                    {
                        // The effects section gets a heading only when the skill defines buffs.
                        Center(Msg.Sub("skill_basic_spicial"), "#006cff");
                        // Each buff entry is read by position: type, min, max, chance and oop. A
                        // shorter array throws.
                        foreach (JArray thuoctinh in skill["buff"].ToObject<JArray>())
                        {
                            // Danh sách thuộc tính:
                            // type - Kiểu thuộc tính
                            // min - Giá trị bắt đầu
                            // max - Giá trị tối đa
                            // chance - Tỉ lệ gặp phải
                            // oop - Oop
                            string type = Cover.String(thuoctinh[0]);
                            int min = Cover.Int(thuoctinh[1]);
                            int max = Cover.Int(thuoctinh[2]);
                            int chance = Cover.Int(thuoctinh[3]);
                            int oop = Cover.Int(thuoctinh[4]);
                            // Unlike the damage line, this divides by 100f, so fractions count
                            // before the cast truncates toward zero. For example, min 250 at level
                            // 3 gives 250 + 7.5 = 257.5, which is shown as 257.
                            int value = (int)((min) + (min / 100f * level));
                            JObject Buff = Cache.GetThuocTinh(type);
                            string text2 = "";
                            // Entry 0 fills the array so that oop codes 1..3 line up with their
                            // own texts. An oop outside 0..3 throws at the arrOops[oop] lookup.
                            string[] arrOops = new string[] { "0", Msg.Sub("skill_basic_oop1"), Msg.Sub("skill_basic_oop2"), Msg.Sub("skill_basic_oop3") };
                            // A chance of 100 or more uses the template that has no chance
                            // placeholder. Below 100, the chance is written into Value_0.
                            if (chance >= 100)
                            {
                                text2 = Msg.Sub("skill_eff_show");
                                // The sign of the scaled value picks the up or down wording, and
                                // Value_2 still receives the signed number.
                                Cache.Change(ref text2, "Value_1", value >= 0 ? Msg.Sub("up") : Msg.Sub("down"));
                                Cache.Change(ref text2, "Value_2", value.ToString());
                                string IsBuffCount = Cover.String(Buff["name"]);
                                byte TypeBuff = Cover.Byte(Buff["count"]);
                                // A nonzero count on the attribute swaps the plain name for the
                                // skill_eff_secound text, which wraps the name and the count.
                                if (TypeBuff != 0)
                                {
                                    IsBuffCount = Msg.Sub("skill_eff_secound").Replace("Value_2", TypeBuff.ToString()).Replace("Value_1", Cover.String(Buff["name"]));
                                }
                                Cache.Change(ref text2, "Value_4", IsBuffCount);
                                // Buff["value"] is read without a null check, so every attribute
                                // type used must exist in the cache with a value field.
                                Cache.Change(ref text2, "Value_3", Buff["value"].ToString());
                                Cache.Change(ref text2, "Value_5", max.ToString());
                                Cache.Change(ref text2, "Value_6", arrOops[oop]);
                                Left(text2);
                            }
                            else
                            {
                                text2 = Msg.Sub("skill_eff_show_value");
                                Cache.Change(ref text2, "Value_0", chance.ToString());
                                Cache.Change(ref text2, "Value_1", value >= 0 ? Msg.Sub("up") : Msg.Sub("down"));
                                Cache.Change(ref text2, "Value_2", value.ToString());
                                string IsBuffCount = Cover.String(Buff["name"]);
                                byte TypeBuff = Cover.Byte(Buff["count"]);
                                if (TypeBuff != 0)
                                {
                                    IsBuffCount = Msg.Sub("skill_eff_secound").Replace("Value_2", TypeBuff.ToString()).Replace("Value_1", Cover.String(Buff["name"]));
                                }
                                Cache.Change(ref text2, "Value_4", IsBuffCount);
                                Cache.Change(ref text2, "Value_3", Buff["value"].ToString());
                                Cache.Change(ref text2, "Value_5", max.ToString());
                                Cache.Change(ref text2, "Value_6", arrOops[oop]);
                                Left(text2);
                            }
                        }
                    }
                    break;
                // Nếu là kĩ năng hỗ trợ.
                case "hotro":
                    // Support skills show the same energy and cooldown lines as attack skills, but
                    // no damage and no land or sea line.
                    message = Msg.Sub("skill_basic_show_mpNeed");
                    manaNeed = Cover.Int(skill["mp"]) + Cover.Int(skill["mp"]) / 100;
                    byte typeMp1 = Cover.Byte(Cover.Int(skill["typeMp"]));
                    if (typeMp1 == 1)
                    {
                        manaNeed = (manaNeed > 100) ? 100 : manaNeed;
                        manaNeed = (manaNeed < 0) ? 0 : manaNeed;
                    }
                    message = message.Replace("nl_can", manaNeed.ToString());
                    if (typeMp1 == 1)
                    {
                        message += "%";
                    }
                    Left(message);
                    timeAwait = Msg.Sub("skill_basic_show_time");
                    timeAwait = timeAwait.Replace("time_await", (Cover.Int(skill["time"]) / 1f).ToString());
                    Left(timeAwait);
                    // Nếu có thì đây là skill có buff hiệu ứng.
                    if (skill["buff"] != null)
                    {
                        Center(Msg.Sub("skill_basic_spicial"), "#006cff");
                        foreach (JArray thuoctinh in skill["buff"].ToObject<JArray>())
                        {
                            // Danh sách thuộc tính:
                            // type - Kiểu thuộc tính
                            // min - Giá trị bắt đầu
                            // max - Giá trị tối đa
                            // chance - Tỉ lệ gặp phải
                            // oop - Oop
                            string type = Cover.String(thuoctinh[0]);
                            int min = Cover.Int(thuoctinh[1]);
                            int max = Cover.Int(thuoctinh[2]);
                            int chance = Cover.Int(thuoctinh[3]);
                            int oop = Cover.Int(thuoctinh[4]);
                            int value = (int)((min) + (min / 100f * level));
                            JObject Buff = Cache.GetThuocTinh(type);
                            string text3 = "";
                            string[] arrOops = new string[] { "0", Msg.Sub("skill_basic_oop1"), Msg.Sub("skill_basic_oop2"), Msg.Sub("skill_basic_oop3") };
                            if (chance >= 100)
                            {
                                text3 = Msg.Sub("skill_eff_show");
                                Cache.Change(ref text3, "Value_1", value >= 0 ? Msg.Sub("up") : Msg.Sub("down"));
                                Cache.Change(ref text3, "Value_2", value.ToString());
                                Cache.Change(ref text3, "Value_3", Buff["value"].ToString());
                                Cache.Change(ref text3, "Value_5", max.ToString());
                                Cache.Change(ref text3, "Value_6", arrOops[oop]);
                                string IsBuffCount = Cover.String(Buff["name"]);
                                byte TypeBuff = Cover.Byte(Buff["count"]);
                                if (TypeBuff != 0)
                                {
                                    IsBuffCount = Msg.Sub("skill_eff_secound").Replace("Value_2", TypeBuff.ToString()).Replace("Value_1", Cover.String(Buff["name"]));
                                }
                                Cache.Change(ref text3, "Value_4", IsBuffCount);
                                Left(text3);
                            }
                            else
                            {
                                text3 = Msg.Sub("skill_eff_show_value");
                                Cache.Change(ref text3, "Value_0", chance.ToString());
                                Cache.Change(ref text3, "Value_1", value >= 0 ? Msg.Sub("up") : Msg.Sub("down"));
                                Cache.Change(ref text3, "Value_2", value.ToString());
                                Cache.Change(ref text3, "Value_3", Buff["value"].ToString());
                                Cache.Change(ref text3, "Value_5", max.ToString());
                                Cache.Change(ref text3, "Value_6", arrOops[oop]);
                                string IsBuffCount = Cover.String(Buff["name"]);
                                byte TypeBuff = Cover.Byte(Buff["count"]);
                                if (TypeBuff != 0)
                                {
                                    IsBuffCount = Msg.Sub("skill_eff_secound").Replace("Value_2", TypeBuff.ToString()).Replace("Value_1", Cover.String(Buff["name"]));
                                }
                                Cache.Change(ref text3, "Value_4", IsBuffCount);
                                Left(text3);
                            }
                        }
                    }
                    break;
                // Nếu là kỹ năng bị động.
                case "bidong":
                    // For passive skills, "buff" is an object keyed by attribute code with a
                    // single base value each, not the five-element arrays used by the other kinds.
                    // It is read unconditionally, so a passive skill without "buff" fails here.
                    foreach (KeyValuePair<string, JToken> thuoctinh in skill["buff"].ToObject<JObject>())
                    {
                        // Danh sách thuộc tính:
                        // type - Kiểu thuộc tính
                        // min - Giá trị bắt đầu
                        string type = Cover.String(thuoctinh.Key);
                        int min = Cover.Int(thuoctinh.Value);
                        // Passive buffs use integer division like the damage line, so min 250 at
                        // level 3 gives 256 here, not 257.
                        int value = min + min / 100 * level;
                        JObject Buff = Cache.GetThuocTinh(type);
                        string text3 = "";
                        // This fixed layout is not localized. Value_2 and Value_3 sit next to each
                        // other without a space, so the number and the attribute's value text run
                        // together.
                        text3 = "Value_1 Value_2Value_3 Value_4";
                        Cache.Change(ref text3, "Value_1", value >= 0 ? Msg.Sub("up") : Msg.Sub("down"));
                        Cache.Change(ref text3, "Value_2", value.ToString());
                        Cache.Change(ref text3, "Value_3", Buff["value"].ToString());
                        string IsBuffCount = Cover.String(Buff["name"]);
                        byte TypeBuff = Cover.Byte(Buff["count"]);
                        if (TypeBuff != 0)
                        {
                            IsBuffCount = Msg.Sub("skill_eff_secound").Replace("Value_2", TypeBuff.ToString()).Replace("Value_1", Cover.String(Buff["name"]));
                        }
                        Cache.Change(ref text3, "Value_4", IsBuffCount);
                        Left(text3);
                    }
                    break;
            }
            // Ghi đề nguồn mở.
            _source = skillType;
            // Nếu nguồn chỉ là xem.
            if (source == "view")
            {
                // Đặt lại nút bấm.
                ResetButton();
                // Minus one means no button starts highlighted, and Enter is ignored until an
                // arrow key moves the index. ResetButton has set _count to 0, so an arrow press
                // wraps back to 0, and Enter then stops at the _index >= _count check.
                _index = -1;
            }
            else
            {
                // Tạo nút bấm.
                CreateButton();
            }
        }
    }
}
