namespace SeerPay
{
}

namespace SeerData.Service
{
}

namespace Dal.ProtobufModel
{
}

namespace ConstKey
{
}
