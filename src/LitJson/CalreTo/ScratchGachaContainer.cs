/*
 * Scratch state: the panel list, scratched panels and completion items as ScratchPannelContainer
 * arrays, plus a completion message and next_scratch_num.
 */
namespace LitJson.CalreTo {
	public class ScratchGachaContainer {
		
		
		public ScratchPannelContainer[] scratch_pannel_list;
		public ScratchPannelContainer[] scratched_pannel;
		public ScratchPannelContainer[] scratch_comp_item;
		public string scratch_comp_message;
		public int next_scratch_num;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
