// 界面资源的公共与多语言部分的命名空间（014 引用这两个命名空间，其中不用到任何类型）
namespace UiResource.Common
{
}

namespace UiResource.Language
{
}
