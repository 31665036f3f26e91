namespace SeerPay
{
}

namespace Dal.ProtobufModel
{
}

namespace ConstKey
{
}
